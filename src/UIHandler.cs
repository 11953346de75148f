/*
 * Drives the play scene's buttons and dialogs. Fold and call clicks start coroutines that hide the
 * call and result dialogs through Animator bools, wait fixed delays, hand the hand over to
 * MainLogic to settle, and then start the next round. The isfolding and iscalling flags ignore
 * repeat clicks until the first delay ends. After each hand, checkGameover may open the pause
 * dialog, and the coroutine polls that dialog's bool so the next round waits until it closes.
 * Start must run first, since every handler uses the objects it looks up by name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIHandler : MonoBehaviour 
{
	GlobalData globalData;
	MainLogic mainLogic;
	Text betWager;

	GameObject dlgCall;
	GameObject dlgResult;
	GameObject dlgPause;
	GameObject dlgBet;

	Text endTitle;
	GameObject continueBtn;

	/// <summary>
	/// Each flag is set on click and cleared after the first one-second wait, so clicks made while
	/// the dialogs close start nothing.
	/// </summary>
	bool isfolding = false;
	bool iscalling = false;
		
	// Use this for initialization
	void Start () 
	{
		globalData = GameObject.Find ("globalData").GetComponent<GlobalData> ();
		mainLogic = GameObject.Find ("mainLogic").GetComponent<MainLogic> ();
		betWager = GameObject.Find ("Text_BetWager").GetComponent<Text> ();
		dlgCall = GameObject.Find ("CallDlg");
		dlgResult = GameObject.Find ("ResultDlg");
		dlgPause = GameObject.Find ("PauseDlg");
		dlgBet = GameObject.Find ("BetDlg");		
		endTitle = GameObject.Find ("Text_PauseTitle").GetComponent<Text>();
		continueBtn = GameObject.Find ("btnContinue");
	}
	
	void checkGameover()
	{
		// Play ends when cash can't cover the ante plus both bonus bets; for example, cash 60
		// against 25+25+25=75 triggers it, and Continue is hidden on the pause dialog.
		if (mainLogic.playerCash < (mainLogic.anteWager + mainLogic.bonusFlush + mainLogic.bonusStraight)) 
		{
			endTitle.text = "Your balance isn't enough.\nPlease add money.";
			continueBtn.SetActive (false);
			StartCoroutine (onPause ());
			// Cash is refilled at once, while the dialog shows, so it is restored before the
			// waiting coroutine starts the next round.
			mainLogic.playerCash = mainLogic.playerCashMax;
		}
	}
		
	// 'Fold' button is clicked
	public void OnFoldClick()
	{
		if(isfolding)
			return;

		isfolding = true;

		globalData.playSound ("button");
		StartCoroutine (onFold ());
	}

	IEnumerator onFold()
	{
		// Both dialogs are told to close, and the one-second wait gives their animations time
		// before any payout.
		dlgCall.GetComponent<Animator> ().SetBool ("ShowCallDlg", false);
		dlgResult.GetComponent<Animator> ().SetBool ("ShowResultDlg", false);

		yield return new WaitForSeconds (1.0f);

		isfolding = false;

		mainLogic.payBonusOnFold ();
		// payBonusOnFold may set the result dialog's bool again; if so, the result stays on screen
		// four seconds before closing.
		if (dlgResult.GetComponent<Animator> ().GetBool ("ShowResultDlg"))
		{
			yield return new WaitForSeconds (4.0f);
			dlgResult.GetComponent<Animator> ().SetBool ("ShowResultDlg", false);
		}	

		checkGameover ();
		
		// Polls every half second; onContinue clears this bool, so the next round starts only
		// after the player resumes.
		while (dlgPause.GetComponent<Animator> ().GetBool ("ShowPauseDlg"))
		{
			yield return new WaitForSeconds (0.5f);
		}
			
		StartCoroutine (mainLogic.startRound ());
	}

	// 'Call 1x' button is clicked
	public void OnCall1Click()
	{
		if(iscalling)
			return;
			
		iscalling = true;

		globalData.playSound ("button");
		StartCoroutine (onCall (mainLogic.anteWager));
	}

	// 'Call 2x' button is clicked
	public void OnCall2Click()
	{
		if(iscalling)
			return;
			
		iscalling = true;

		globalData.playSound ("button");
		// Call wagers are multiples of the ante; ante 25 gives 25, 50 or 75.
		StartCoroutine (onCall (mainLogic.anteWager * 2));
	}

	// 'Call 3x' button is clicked
	public void OnCall3Click()
	{
		if(iscalling)
			return;
			
		iscalling = true;

		globalData.playSound ("button");
		StartCoroutine (onCall (mainLogic.anteWager * 3));
	}

	// 'Bet Confirmed' button is clicked
	public void OnBetClick()
	{
		dlgBet.GetComponent<Animator> ().SetBool ("ShowBetDlg", false);
	}

	/// <summary>
	/// After the dialogs close, the dealer cards flip after one second, the round settles with
	/// callwager one second later, and the result stays up five seconds before hiding.
	/// </summary>
	IEnumerator onCall(int callwager)
	{
		dlgCall.GetComponent<Animator> ().SetBool ("ShowCallDlg", false);
		dlgResult.GetComponent<Animator> ().SetBool ("ShowResultDlg", false);

		yield return new WaitForSeconds (1.0f);
		
		iscalling = false;		
		
		// These coroutines are started, not awaited; the fixed waits after them set the pace
		// instead.
		StartCoroutine (mainLogic.flipDealerCards ());
		yield return new WaitForSeconds (1.0f);

		StartCoroutine (mainLogic.endRound (callwager));
		yield return new WaitForSeconds (5.0f);

		dlgResult.GetComponent<Animator> ().SetBool ("ShowResultDlg", false);
		yield return new WaitForSeconds (0.5f);

		checkGameover ();

		while (dlgPause.GetComponent<Animator> ().GetBool ("ShowPauseDlg"))
		{
			yield return new WaitForSeconds (0.5f);
		}					
		
		StartCoroutine (mainLogic.startRound ());
	}

	// 'Bet wager' is changed
	public void OnBetWagerChanged(float value)
	{
		// A missing Unity object tests false, so the label is skipped if Text_BetWager wasn't
		// found.
		if (betWager) {
			betWager.text = value.ToString ();
		}
	}

	// 'Pause' button is clicked
	public void OnPauseClick()
	{
		globalData.playSound ("button");

		endTitle.text = "PAUSED";
		continueBtn.SetActive (true);
		StartCoroutine (onPause ());
	}

	IEnumerator onPause()
	{
		// Only the bool changes here; the wait loops in onFold and onCall watch this same bool.
		dlgPause.GetComponent<Animator> ().SetBool ("ShowPauseDlg", true);
		yield return null;
	}

	// 'Continue' button is clicked
	public void OnContinueClick()
	{
		globalData.playSound ("button");

		StartCoroutine (onContinue ());
	}

	IEnumerator onContinue()
	{
		dlgPause.GetComponent<Animator> ().SetBool ("ShowPauseDlg", false);
		yield return null;
	}

	// 'Exit' button is clicked
	public void OnExitClick()
	{
		globalData.playSound ("button");

		StartCoroutine (onExit ());
	}

	IEnumerator onExit()
	{
		Application.LoadLevel ("start");		
		yield return null;
	}

	public void OnHelpClicked()
	{
		// The help box is looked up on each click, so it need not exist when Start runs.
		Animator p = GameObject.Find ("helpbox").GetComponent<Animator> ();		
		p.SetBool ("Show", true);
	}

	public void OnHelpCloseClicked()
	{
		Animator p = GameObject.Find ("helpbox").GetComponent<Animator> ();		
		p.SetBool ("Show", false);
	}
}
