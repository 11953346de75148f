/*
 * Runs a seven-card game of the player against a dealer, scored on flushes, plus two side bets,
 * with cards, coins and payouts drawn as animated scene objects. Start loads stakes from a
 * "globalData" object or falls back to defaults, builds the deck and launches the startRound
 * coroutine. That coroutine clears the last hands, deals seven cards each from cardSet, debits the
 * ante and both side bets, and opens the call dialog. The dealer's cards are revealed with
 * flipDealerCards, then the round is settled with endRound or payBonusOnFold. Both rank hands with
 * getMaxFlush, compareFlush and the two bonus-multiplier helpers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MainLogic : MonoBehaviour {
	
	/// <summary>
	/// Holds the shared settings and the sound player; every globalData.playSound call in the round
	/// code depends on Start having found it.
	/// </summary>
	private GlobalData globalData;

	public GameObject ui;
	public GameObject dlgCall;
	public GameObject dlgResult;
	public GameObject dlgBet;

	public GameObject cardMesh;
	public GameObject coinMesh;

	public Transform[] cardPositions;
	public Texture[] cardTextures;

	public Text anteText;
	
	public Button btnCall1;
	public Button btnCall2;
	public Button btnCall3;

	public TextMesh cashText;
	public TextMesh payText;
	public Text resultText;

	public GameObject[] particleObjs;
	GameObject currentParticle;

	public GameObject objFlush;
	public TextMesh txtFlush;
	public TextMesh txtFlushShadow;

	public GameObject objStraight;
	public TextMesh txtStraight;
	public TextMesh txtStraightShadow;

	/// <summary>
	/// Scene objects of the dealt cards, in the same order as cardPositions: slots 0 to 6 hold the
	/// player's cards and slots 7 to 13 the dealer's. Null marks an empty slot.
	/// </summary>
	GameObject[] usedCardObjs = new GameObject[14];
	/// <summary>
	/// Coin objects shown as a pile beside the cash text; stackCoins grows or shrinks this list to
	/// match the cash.
	/// </summary>
	List<GameObject> coinObjs = new List<GameObject>(10);

	/// <summary>
	/// One card as a copyable value. number runs 0 to 12 as built by resetCards, and used marks a
	/// card already drawn from cardSet this round.
	/// </summary>
	struct cardInfo {
		public enum Kind{Spade, Heart, Club, Diamond};
		public Kind kind;
		public int number;
		public bool used;
		public cardInfo(Kind kind, int number) { this.kind = kind; this.number = number; used = false; }
	}
	/// <summary>
	/// The whole deck, indexed in any order after shuffling; pickCard draws from it by index and
	/// flags what it took.
	/// </summary>
	cardInfo[] cardSet = new cardInfo[52];
	cardInfo[] playercards = new cardInfo[7];
	cardInfo[] dealercards = new cardInfo[7];

	[HideInInspector]
	public int playerCashMax = 1000;
	[HideInInspector]
	public int playerCash = 1000;
	[HideInInspector]
	public int anteWager = 25;

	[HideInInspector]
	public int bonusFlush = 25;
	[HideInInspector]
	public int bonusStraight = 25;

	/// <summary>
	/// Clears the table and deals a new round. Old cards slide off in 0.1 s steps and are destroyed
	/// after a further 0.7 s wait, so the leave clips finish before the objects go.
	/// </summary>
	public IEnumerator startRound() {
		foreach(Transform t in cardPositions) {
			t.GetComponent<Animator>().SetBool("Highlight", false);
		}

		for(int i = 0; i < usedCardObjs.Length; i++) {
			if(usedCardObjs[i]) {
				Animation animctrl = usedCardObjs[i].GetComponent<Animation>();
				AnimationClip leaveanim = new AnimationClip();
				leaveanim.legacy = true;
				// Clips are built at run time from each card's current pose; player cards (i < 7)
				// leave toward z = -5 and dealer cards toward z = 2.5.
				leaveanim.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.EaseInOut(
					                   0f, usedCardObjs[i].transform.position.x, 
					                   0.3f, -5f));
				leaveanim.SetCurve("", typeof(Transform), "localPosition.z", AnimationCurve.EaseInOut(
					                   0f, usedCardObjs[i].transform.position.z, 
					                   0.3f, i < 7 ? -5 : 2.5f));
				leaveanim.SetCurve("", typeof(Transform), "localPosition.y", AnimationCurve.Linear(
					                   0f, 0.01f, 0.3f, 0.01f));
				Quaternion rotstart = Quaternion.Euler(90f, usedCardObjs[i].transform.eulerAngles.y, 0f);
				Quaternion rotend = Quaternion.Euler(90f, (i < 7)?-90:-270, 0f);
				leaveanim.SetCurve("", typeof(Transform), "localRotation.x", AnimationCurve.EaseInOut(
					                   0f, rotstart.x, 0.3f, rotend.x));
				leaveanim.SetCurve("", typeof(Transform), "localRotation.y", AnimationCurve.EaseInOut(
					                   0f, rotstart.y, 0.3f, rotend.y));
				leaveanim.SetCurve("", typeof(Transform), "localRotation.z", AnimationCurve.EaseInOut(
					                   0f, rotstart.z, 0.3f, rotend.z));
				leaveanim.SetCurve("", typeof(Transform), "localRotation.w", AnimationCurve.EaseInOut(
					                   0f, rotstart.w, 0.3f, rotend.w));
				animctrl.AddClip(leaveanim, "leave");
				animctrl.Play("leave");
				if(globalData) globalData.playSound("card");
				yield return new WaitForSeconds(0.1f);
			}
		}

		yield return new WaitForSeconds(0.7f);

		for(int i = 0; i < usedCardObjs.Length; i++) {
			if(usedCardObjs[i]) {
				Destroy(usedCardObjs[i]);
				usedCardObjs[i] = null;
			}
		}

		// shuffleCards clears every used flag, so the 14 picks below always draw from all 52 cards
		// and can't repeat within a round.
		shuffleCards();
		for(int i = 0; i < 14; i++) {
			cardInfo card = pickCard();

			if(i < 7) {
				playercards[i] = card;
			}
			else {
				dealercards[i-7] = card;
			}
		}

		// All three stakes are taken before any result is known; with 25 each the player pays 75
		// here. endRound and payBonusOnFold then add back whatever is won.
		playerCash -= anteWager + bonusFlush + bonusStraight;
		cashText.text = playerCash.ToString();
		stackCoins();

		// The pay label and its Animator root are both moved to the same spot, so the "Lost"
		// animation starts there and not where the last result left it.
		payText.transform.position = new Vector3(-2.488f, 0, -1.985f);
		payText.GetComponent<Animator>().rootPosition = new Vector3(-2.488f, 0, -1.985f);
		payText.text = "-" + (anteWager+bonusFlush+bonusStraight).ToString();
		payText.GetComponent<Animator>().SetTrigger("Lost");

		for(int i = 0; i < 14; i++) {
			cardInfo card;
			if(i < 7) {
				card = playercards[i];
			}
			else {
				card = dealercards[i-7];
			}
			GameObject obj = Instantiate(cardMesh, cardPositions[i].position, cardPositions[i].rotation) as GameObject;
			usedCardObjs[i] = obj;
			// Textures are laid out 13 per suit in enum order; a Heart (1) with number 4 uses
			// cardTextures[1*13 + 4] = cardTextures[17].
			obj.GetComponent<MeshRenderer>().material.SetTexture(0, cardTextures[((int)card.kind)*13 + card.number]);

			AnimationClip enteranim = new AnimationClip();
			enteranim.legacy = true;
			enteranim.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.EaseInOut(
				                   0f, 0f, 
				                   0.5f, obj.transform.position.x));
			enteranim.SetCurve("", typeof(Transform), "localPosition.z", AnimationCurve.EaseInOut(
				                   0f, (i < 7)?-5:2.5f, 
				                   0.5f, obj.transform.position.z));
			enteranim.SetCurve("", typeof(Transform), "localPosition.y", AnimationCurve.Linear(
				                   0f, 0.01f, 0.5f, 0.01f));
			Quaternion rotstart = Quaternion.Euler((i<7)?90:-90, (i<7)?90:270, 0f);
			Quaternion rotend = Quaternion.Euler((i<7)?90:-90, obj.transform.eulerAngles.y, 0f);
			enteranim.SetCurve("", typeof(Transform), "localRotation.x", AnimationCurve.EaseInOut(
				                   0f, rotstart.x, 0.5f, rotend.x));
			enteranim.SetCurve("", typeof(Transform), "localRotation.y", AnimationCurve.EaseInOut(
				                   0f, rotstart.y, 0.5f, rotend.y));
			enteranim.SetCurve("", typeof(Transform), "localRotation.z", AnimationCurve.EaseInOut(
				                   0f, rotstart.z, 0.5f, rotend.z));
			enteranim.SetCurve("", typeof(Transform), "localRotation.w", AnimationCurve.EaseInOut(
				                   0f, rotstart.w, 0.5f, rotend.w));	
			obj.GetComponent<Animation>().AddClip(enteranim, "enter");
			obj.GetComponent<Animation>().Play("enter");
			if(globalData) globalData.playSound("card");
			yield return new WaitForSeconds(0.15f);
			// The extra half second after the seventh card separates the player's hand from the
			// dealer's.
			if(i == 6) yield return new WaitForSeconds(0.5f);
		}

		dlgCall.GetComponent<Animator>().SetBool("ShowCallDlg", true);
		cardInfo[] playermaxflush = getMaxFlush(playercards);
		btnCall1.interactable = true;
		btnCall2.gameObject.SetActive(false);
		btnCall3.gameObject.SetActive(false);
		// The extra call buttons show only for a strong hand: the second needs a best flush of
		// five or more cards and the third six or more.
		if(playermaxflush.Length > 4) btnCall2.gameObject.SetActive(true);
		if(playermaxflush.Length > 5) btnCall3.gameObject.SetActive(true);
		anteText.text = "Ante: " + anteWager.ToString();
	}

	/// <summary>
	/// Settles a called hand; callcash is the extra stake chosen in the call dialog. After a
	/// one-second pause it highlights each side's best flush, judges the main bet, pays the side
	/// bets and opens the result dialog.
	/// </summary>
	public IEnumerator endRound(int callcash) {
		yield return new WaitForSeconds(1.0f);
		cardInfo[] dealermaxflush = getMaxFlush(dealercards);
		cardInfo[] playermaxflush = getMaxFlush(playercards);
		for(int i = 0; i < playermaxflush.Length; i++) {
			// A card is matched back to its table slot by suit and number; this works because no
			// card occurs twice in a hand.
			for(int j = 0; j < playercards.Length; j++) {
				if(playermaxflush[i].kind == playercards[j].kind && playermaxflush[i].number == playercards[j].number)
					cardPositions[j].GetComponent<Animator>().SetBool("Highlight", true);
			}
		}
		for(int i = 0; i < dealermaxflush.Length; i++) {
			for(int j = 0; j < dealercards.Length; j++) {
				if(dealermaxflush[i].kind == dealercards[j].kind && dealermaxflush[i].number == dealercards[j].number)
					cardPositions[7+j].GetComponent<Animator>().SetBool("Highlight", true);
			}
		}
		// The dealer qualifies only with a best flush of four or more cards, or of three whose top
		// number is 7 or higher. If not, the player gets anteWager back and callcash is neither
		// won nor lost.
		if(dealermaxflush.Length < 3 || (dealermaxflush.Length == 3 && dealermaxflush[0].number < 7)) {
			playerCash += anteWager;
			resultText.text = "Dealer does not qualify";
			payText.text = "+" + anteWager.ToString();
			payText.GetComponent<Animator>().SetTrigger("Got");
			if(currentParticle) Destroy(currentParticle);
			currentParticle = Instantiate(particleObjs[4], cashText.transform.position + (new Vector3(0.2f,0.5f,0)), new Quaternion()) as GameObject;
			globalData.playSound("win");
		}
		else {
			// force is false, so a full tie gives null. compareFlush hands back one of its own
			// argument arrays, so the reference checks below tell which side won.
			cardInfo[] wincards = compareFlush(dealermaxflush, playermaxflush, false);
			if(wincards == dealermaxflush) {
				playerCash -= callcash;
				resultText.text = "You Lose";
				if(callcash > 0) {
					payText.text = "-" + callcash.ToString();
					payText.GetComponent<Animator>().SetTrigger("Lost");
					if(currentParticle) Destroy(currentParticle);
					currentParticle = Instantiate(particleObjs[5], cashText.transform.position + (new Vector3(0.2f,0.5f,0)), new Quaternion()) as GameObject;
				}
				globalData.playSound("fail");
			}
			else if(wincards == playermaxflush) {
				playerCash += anteWager + callcash;
				resultText.text = "You Win!";
				payText.text = "+" + (anteWager + callcash).ToString();
				payText.GetComponent<Animator>().SetTrigger("Got");
				if(currentParticle) Destroy(currentParticle);
				// A call of at least twice the ante picks particleObjs[6]; a smaller win picks the
				// effect at the winning flush's suit index (0 to 3).
				currentParticle = Instantiate((callcash >= anteWager*2)?particleObjs[6]:particleObjs[(int)playermaxflush[0].kind], cashText.transform.position + (new Vector3(0.2f,0.5f,0)), new Quaternion()) as GameObject;
				globalData.playSound("win");
			}
			else if(wincards == null) {
				resultText.text = "Draw";
			}
		}
		bool lineadded = false;
		// Side bets are paid whatever the main result, and even when the dealer doesn't qualify.
		// Each new line is appended to the main result text, and a second bonus joins the first
		// with a comma.
		int times_flush = getBonusTimes4Flush(playermaxflush);
		if(times_flush > 0 && bonusFlush > 0) {
			playerCash += bonusFlush * times_flush;
			payText.text = payText.text + "\n+" + (bonusFlush * times_flush).ToString();
			resultText.text = resultText.text + "\nFlush Bet Win " + times_flush.ToString() + "x";
			lineadded = true;
		}
		int times_straight = getBonusTimes4Straight(playercards);
		if(times_straight > 0 && bonusStraight > 0) {
			playerCash += bonusStraight * times_straight;
			payText.text = payText.text + (lineadded?", +":"\n+") + (bonusStraight * times_straight).ToString();
			resultText.text = resultText.text + (lineadded?", ":"\n") + 
				"Stright Flush Bet Win " + times_straight.ToString() + "x";
			lineadded = true;
		}
		if(lineadded) {
			globalData.playSound("luckywin");
		}
		cashText.text = playerCash.ToString();
		stackCoins();
		dlgResult.GetComponent<Animator>().SetBool("ShowResultDlg", true);
	}

	/// <summary>
	/// Pays only the two side bets when the player folds. The ante is already gone from startRound,
	/// so with no bonus nothing changes and the result dialog stays hidden.
	/// </summary>
	public void payBonusOnFold() {
		cardInfo[] playermaxflush = getMaxFlush(playercards);
		int times_flush = getBonusTimes4Flush(playermaxflush);
		int times_straight = getBonusTimes4Straight(playercards);
		bool bPayed = false;
		if(times_flush > 0 && bonusFlush > 0) {
			playerCash += bonusFlush * times_flush;
			payText.text = "+" + (bonusFlush * times_flush).ToString();
			resultText.text = "Flush Bet Win " + times_flush.ToString() + "x";
			bPayed = true;
		}
		if(times_straight > 0 && bonusStraight > 0) {
			playerCash += bonusStraight * times_straight;
			payText.text = (bPayed?(payText.text + ", +"):"+") + (bonusStraight * times_straight).ToString();
			resultText.text = (bPayed?(resultText.text + "\n"):"") + "Stright Flush Bet Win " + times_straight.ToString() + "x";
			bPayed = true;
		}
		if(bPayed) {
			globalData.playSound("luckywin");
			cashText.text = playerCash.ToString();
			stackCoins();
			payText.GetComponent<Animator>().SetTrigger("Got");
			dlgResult.GetComponent<Animator>().SetBool("ShowResultDlg", true);
		}
	}

	/// <summary>
	/// Turns the dealer's cards over one at a time, 0.2 s apart. It starts at slot 7 and stops at
	/// the first empty slot.
	/// </summary>
	public IEnumerator flipDealerCards() {
		for(int i = 7; i < usedCardObjs.Length && usedCardObjs[i]; i++) {
			GameObject obj = usedCardObjs[i];
			Animation animctrl = obj.GetComponent<Animation>();
			AnimationClip flipanim = new AnimationClip();
			flipanim.legacy = true;
			flipanim.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(
				0f, obj.transform.position.x, 
				0.5f, obj.transform.position.x));
			flipanim.SetCurve("", typeof(Transform), "localPosition.z", AnimationCurve.Linear(
				0f, obj.transform.position.z, 
				0.5f, obj.transform.position.z));
			// Three keys lift the card to y = 0.3 at the midpoint and set it back down at 0.01, so
			// it arcs clear of the table as it turns.
			flipanim.SetCurve("", typeof(Transform), "localPosition.y", new AnimationCurve(new Keyframe(0f,0.01f), new Keyframe(0.25f,0.3f), new Keyframe(0.5f,0.01f)));
			Quaternion rotstart = Quaternion.Euler(-90f, obj.transform.eulerAngles.y - 180f, 0f);
			// Half a turn about the card's own forward axis flips it face-side over without
			// changing its heading.
			Quaternion rotend = rotstart * Quaternion.AngleAxis(180, obj.transform.forward);
			flipanim.SetCurve("", typeof(Transform), "localRotation.x", AnimationCurve.EaseInOut(
				0f, rotstart.x, 
				0.5f, rotend.x));
			flipanim.SetCurve("", typeof(Transform), "localRotation.y", AnimationCurve.EaseInOut(
				0f, rotstart.y, 
				0.5f, rotend.y));
			flipanim.SetCurve("", typeof(Transform), "localRotation.z", AnimationCurve.EaseInOut(
				0f, rotstart.z, 
				0.5f, rotend.z));
			flipanim.SetCurve("", typeof(Transform), "localRotation.w", AnimationCurve.EaseInOut(
				0f, rotstart.w, 
				0.5f, rotend.w));	
			animctrl.AddClip(flipanim, "flip");
			animctrl.Play("flip");
			globalData.playSound("flip");
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Puts fixed hands in place of a deal: the player gets spades 0 to 5 plus 12, and the dealer a
	/// run from 7 to 12 in mixed suits with a second 12.
	/// </summary>
	void receiveTestCard() {
		playercards[0] = new cardInfo(cardInfo.Kind.Spade, 0);
		playercards[1] = new cardInfo(cardInfo.Kind.Spade, 1);
		playercards[2] = new cardInfo(cardInfo.Kind.Spade, 2);
		playercards[3] = new cardInfo(cardInfo.Kind.Spade, 3);
		playercards[4] = new cardInfo(cardInfo.Kind.Spade, 4);
		playercards[5] = new cardInfo(cardInfo.Kind.Spade, 5);
		playercards[6] = new cardInfo(cardInfo.Kind.Spade, 12);
		dealercards[0] = new cardInfo(cardInfo.Kind.Heart, 7);
		dealercards[1] = new cardInfo(cardInfo.Kind.Spade, 8);
		dealercards[2] = new cardInfo(cardInfo.Kind.Diamond, 9);
		dealercards[3] = new cardInfo(cardInfo.Kind.Club, 10);
		dealercards[4] = new cardInfo(cardInfo.Kind.Heart, 11);
		dealercards[5] = new cardInfo(cardInfo.Kind.Diamond, 12);
		dealercards[6] = new cardInfo(cardInfo.Kind.Club, 12);
	}

	/// <summary>
	/// Maps the length of the best flush to a flush-bet multiplier. Four cards pay 1x, five 10x,
	/// six 100x and seven 1000x; three or fewer pay nothing. With bonusFlush 25 a five-card flush
	/// pays 250.
	/// </summary>
	int getBonusTimes4Flush(cardInfo[] flushcards) {
		switch(flushcards.Length)
		{
			case 4: return 1;
			case 5: return 10;
			case 6: return 100;
			case 7: return 1000;
			default: return 0;
		}
	}

	/// <summary>
	/// Finds the longest run of consecutive numbers in one suit and maps it to the straight-flush
	/// multiplier. Each suit is sorted high to low and cut into runs; a run's length is how many
	/// cards in a row differ by exactly 1.
	/// </summary>
	int getBonusTimes4Straight(cardInfo[] cards) {
		List<cardInfo> spades = new List<cardInfo>();
		List<cardInfo> hearts = new List<cardInfo>();
		List<cardInfo> diamonds = new List<cardInfo>();
		List<cardInfo> clubs = new List<cardInfo>();
		for(int i = 0; i < cards.Length; i++) {
			cardInfo card = cards[i];
			switch(card.kind) {
			case cardInfo.Kind.Spade:
				spades.Add(card);
				// A 12 is also added as -1 so it can sit below 0 in a run. Spades 12, 1 and 0
				// become [12, 1, 0, -1]: 12 alone, then 1, 0, -1 as a run of 3, which pays 7x.
				if(card.number == 12) {
					card.number = -1;
					spades.Add(card);
				}
				break;
			case cardInfo.Kind.Heart:
				hearts.Add(card);
				if(card.number == 12) {
					card.number = -1;
					hearts.Add(card);
				}
				break;
			case cardInfo.Kind.Diamond:
				diamonds.Add(card);
				if(card.number == 12) {
					card.number = -1;
					diamonds.Add(card);
				}
				break;
			case cardInfo.Kind.Club:
				clubs.Add(card);
				if(card.number == 12) {
					card.number = -1;
					clubs.Add(card);
				}
				break;
			}
		}
		cardInfo[] newspades = spades.ToArray();
		sortFlush(newspades);
		spades = new List<cardInfo>(newspades);
		cardInfo[] newhearts = hearts.ToArray();
		sortFlush(newhearts);
		hearts = new List<cardInfo>(newhearts);
		cardInfo[] newdiamonds = diamonds.ToArray();
		sortFlush(newdiamonds);
		diamonds = new List<cardInfo>(newdiamonds);
		cardInfo[] newclubs = clubs.ToArray();
		sortFlush(newclubs);
		clubs = new List<cardInfo>(newclubs);
		List<int> straightlengths = new List<int>();
		// Each pass strips the leading run and records its length. The loop stops once at most one
		// card is left, so a lone trailing card adds no entry.
		while(spades.Count > 1) {
			int i;
			for(i = 1; i < spades.Count; i++) {
				if(spades[i-1].number - spades[i].number != 1) break;
			}
			spades.RemoveRange(0, i);
			straightlengths.Add(i);
		}
		while(hearts.Count > 1) {
			int i;
			for(i = 1; i < hearts.Count; i++) {
				if(hearts[i-1].number - hearts[i].number != 1) break;
			}
			hearts.RemoveRange(0, i);
			straightlengths.Add(i);
		}
		while(diamonds.Count > 1) {
			int i;
			for(i = 1; i < diamonds.Count; i++) {
				if(diamonds[i-1].number - diamonds[i].number != 1) break;
			}
			diamonds.RemoveRange(0, i);
			straightlengths.Add(i);
		}
		while(clubs.Count > 1) {
			int i;
			for(i = 1; i < clubs.Count; i++) {
				if(clubs[i-1].number - clubs[i].number != 1) break;
			}
			clubs.RemoveRange(0, i);
			straightlengths.Add(i);
		}
		// No suit had two or more cards, so there's no run to pay.
		if(straightlengths.Count < 1) return 0;
		int maxlength = straightlengths[0];
		for(int i = 1; i < straightlengths.Count; i++) {
			if(maxlength < straightlengths[i])
				maxlength = straightlengths[i];
		}
		// A run of 3 pays 7x, 4 pays 60x, 5 pays 100x, 6 pays 1000x and 7 pays 8000x. Shorter runs
		// pay nothing.
		switch(maxlength)
		{
		case 3: return 7;
		case 4: return 60;
		case 5: return 100;
		case 6: return 1000;
		case 7: return 8000;
		default: return 0;
		}
	}
	
	/// <summary>
	/// Returns the hand's best flush: the cards of one suit, sorted high to low. The suit with the
	/// most cards wins, and a tie in length goes to the higher numbers compared from the top down.
	/// force is true, so a full tie keeps the suit checked first, in the order spades, hearts,
	/// diamonds, clubs.
	/// </summary>
	cardInfo[] getMaxFlush(cardInfo[] cards) {
		List<cardInfo> spades = new List<cardInfo>();
		List<cardInfo> hearts = new List<cardInfo>();
		List<cardInfo> diamonds = new List<cardInfo>();
		List<cardInfo> clubs = new List<cardInfo>();
		for(int i = 0; i < cards.Length; i++) {
			switch(cards[i].kind) {
			case cardInfo.Kind.Spade:
				spades.Add(cards[i]);
				break;
			case cardInfo.Kind.Heart:
				hearts.Add(cards[i]);
				break;
			case cardInfo.Kind.Diamond:
				diamonds.Add(cards[i]);
				break;
			case cardInfo.Kind.Club:
				clubs.Add(cards[i]);
				break;
			}
		}
		cardInfo[] spadesflush = spades.ToArray();
		cardInfo[] heartsflush = hearts.ToArray();
		cardInfo[] diamondsflush = diamonds.ToArray();
		cardInfo[] clubsflush = clubs.ToArray();
		// sort flush by rank
		sortFlush(spadesflush);
		sortFlush(heartsflush);
		sortFlush(diamondsflush);
		sortFlush(clubsflush);

		cardInfo[] retflush = compareFlush(spadesflush, heartsflush, true);
		retflush = compareFlush(retflush, diamondsflush, true);
		retflush = compareFlush(retflush, clubsflush, true);
		return retflush;
	}

	/// <summary>
	/// Sorts in place by number, highest first; suit is ignored. compareFlush's card-by-card check
	/// relies on this order.
	/// </summary>
	void sortFlush(cardInfo[] flush) {
		for(int i = 0; i < flush.Length-1; i++) {
			for(int j = i+1; j < flush.Length; j++) {
				if(flush[i].number < flush[j].number) {
					cardInfo buf;
					buf = flush[i];
					flush[i] = flush[j];
					flush[j] = buf;
				}
			}
		}
	}

	/// <summary>
	/// Returns one of the two arrays itself, not a copy, or null. Length decides first. Equal
	/// lengths are compared card by card from the top, so [9,5] beats [8,7]. A full tie returns
	/// flush1 when force is set and null otherwise.
	/// </summary>
	cardInfo[] compareFlush(cardInfo[] flush1, cardInfo[] flush2, bool force) {
		if(flush1.Length > flush2.Length) return flush1;
		if(flush1.Length < flush2.Length) return flush2;
		for(int i = 0; i < flush1.Length; i++) {
			if(flush1[i].number > flush2[i].number) return flush1;
			if(flush1[i].number < flush2[i].number) return flush2;
		}
		return force?flush1:null;
	}
	
	/// <summary>
	/// Swaps each slot with a random one and clears the used flag on both. Every slot from 0 to 51
	/// is cleared once, so no card stays flagged from the last round.
	/// </summary>
	void shuffleCards() {
		for(int i = 0; i < 52; i++) {
			cardInfo buf = cardSet[i];
			int randnum = Random.Range(0,52);
			cardSet[i] = cardSet[randnum];
			cardSet[randnum] = buf;

			cardSet[i].used = false;
			cardSet[randnum].used = false;
		}
	}

	/// <summary>
	/// Builds the ordered deck: slot i gets suit i / 13 and number i % 13. Slot 27 becomes Club (2)
	/// with number 1.
	/// </summary>
	void resetCards() {
		for(int i = 0; i < 52; i++) {
			cardInfo card;
			card = new cardInfo();
			card.kind = (cardInfo.Kind)(i / 13);
			card.number = i % 13;
			card.used = false;
			cardSet[i] = card;
		}
	}
	
	/// <summary>
	/// Tries random slots until it finds an unused card, then flags it and returns a copy of it. It
	/// depends on unused cards being left, which holds for the 14 draws after a shuffle.
	/// </summary>
	cardInfo pickCard() {
		int randnum = Random.Range(0, 52);
		while(cardSet[randnum].used == true)
			randnum = Random.Range(0, 52);
		cardSet[randnum].used = true;
		return cardSet[randnum];
	}

	/// <summary>
	/// Shows one coin per ante's worth of cash, up to 15. With 100 cash and an ante of 4 the count
	/// is 25, capped to 15. Extra coins are destroyed from the top of the pile, and missing ones
	/// are added at 0.05 steps of height with a small random offset and turn.
	/// </summary>
	void stackCoins() {
		int coinnum = playerCash / anteWager;
		if(coinnum > 15)
			coinnum = 15;
		for(int i = coinObjs.Count-1; i > coinnum-1 && i >= 0; i--) {
			Destroy(coinObjs[i]);
			coinObjs.RemoveAt(i);
		}
		for(int i = coinObjs.Count; i < coinnum; i++) {
			GameObject coin = Instantiate(coinMesh, cashText.transform.position + 
			                              (new Vector3(Random.Range(-0.05f, 0.05f)+0.1f,0.05f*i,Random.Range(-0.05f, 0.05f)+0.4f)), 
			                              Quaternion.Euler(-90f, Random.Range(0,359),0)) as GameObject;
			coinObjs.Add(coin);
		}
	}

	// Use this for initialization
	void Start () {
		// If globalData or any of its fields can't be reached, the catch block sets small defaults
		// and both side bets to zero.
		try {
			globalData = GameObject.Find("globalData").GetComponent<GlobalData>();
			playerCash = playerCashMax = globalData.playerCash;
			anteWager = globalData.anteWager;
			bonusFlush = globalData.bonusFlush;
			bonusStraight = globalData.bonusStraight;
			objFlush.SetActive(bonusFlush > 0);
			txtFlush.text = txtFlushShadow.text = bonusFlush.ToString();
			objStraight.SetActive(bonusStraight > 0);
			txtStraight.text = txtStraightShadow.text = bonusStraight.ToString();
		}
		catch {
			playerCash = playerCashMax = 100;
			anteWager = 4;
			bonusFlush = 0;
			bonusStraight = 0;
		}
		// The ante is capped at half the starting cash: with 100 cash an ante of 60 becomes 50.
		if(anteWager > playerCashMax/2)
			anteWager = playerCashMax/2;
		// The deck must be built before the first round, because shuffleCards only reorders the
		// existing entries.
		resetCards();
		// Rounds are started as coroutines because dealing waits between card animations.
		StartCoroutine(startRound());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
