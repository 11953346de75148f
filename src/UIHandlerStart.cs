/*
 * Collects the stakes before play. Start fills four input fields with defaults of 1000 cash and 25
 * for the ante and each bonus. The start button parses the fields, clamps them, stores them in
 * GlobalData and loads the play scene. The back button returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHandlerStart : MonoBehaviour 
{
	InputField anteInp;
	InputField cashInp;
	InputField flushInp;
	InputField straightInp;
	GlobalData globalData;

	// Use this for initialization
	void Start () 
	{
		cashInp = GameObject.Find("Inp_Cash").GetComponent<InputField> ();
		anteInp = GameObject.Find("Inp_Ante").GetComponent<InputField> ();
		flushInp = GameObject.Find("Inp_Flush").GetComponent<InputField> ();
		straightInp = GameObject.Find("Inp_Straight").GetComponent<InputField> ();
		globalData = GameObject.Find("globalData").GetComponent<GlobalData> ();		
		
		// Set default value
		globalData.playerCash = 1000;
		globalData.anteWager = 25;
		globalData.bonusFlush = 25;
		globalData.bonusStraight = 25;
		cashInp.text = globalData.playerCash.ToString();
		anteInp.text = globalData.anteWager.ToString();
		flushInp.text = globalData.bonusFlush.ToString();
		straightInp.text = globalData.bonusStraight.ToString();
	}
	
	public void OnBackClicked()
	{
		globalData.playSound ("button");
		Application.LoadLevel ("mainmenu");
	}

	public void OnStartClicked()
	{
		// An empty or unreadable field keeps the value it showed at the start.
		int val;
		// Parsed values are clamped: cash to 10–100000, ante to 1–10000, and each bonus to
		// 0–10000. For example, an ante of 0 stores 1, and 500000 cash stores 100000.
		globalData.playerCash = Mathf.Clamp(int.TryParse (cashInp.text, out val) ? val : globalData.playerCash,10,100000);
		globalData.anteWager = Mathf.Clamp(int.TryParse (anteInp.text, out val) ? val : globalData.anteWager,1,10000);
		globalData.bonusFlush = Mathf.Clamp(int.TryParse (flushInp.text, out val) ? val : globalData.bonusFlush,0,10000);
		globalData.bonusStraight = Mathf.Clamp(int.TryParse (straightInp.text, out val) ? val : globalData.bonusStraight,0,10000);

		globalData.playSound ("button");
		// GlobalData must hold the final values before the play scene loads and reads them.
		Application.LoadLevel ("play");
	}
}
