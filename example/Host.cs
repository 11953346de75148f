// The engine host's part, which Unity does for the game: builds each scene's objects as the
// scenes wire them (art is blank placeholders), lets the stand-in engine set the scripts going,
// turns typed commands into the scene's button clicks, and shows the cards on the table.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers a builder for each scene, maps typed command words to the current scene's buttons and
/// fields, and prints what changed on the table after every frame.
/// </summary>
public class Host
{
	// Game time run after each command: enough for a whole round to play out.
	public const float commandTime = 15;

	/// <summary>
	/// open decides whether the word is accepted now; press gets the rest of the line, trimmed, or
	/// "" when nothing follows the word.
	/// </summary>
	class Command { public Func<bool> open; public Action<string> press; }
	/// <summary>
	/// Holds only the words of the current scene; each builder clears it through NewScene.
	/// </summary>
	Dictionary<string, Command> commands = new Dictionary<string, Command>();
	static readonly Func<bool> always = () => true;

	static readonly string[] ranks = "2 3 4 5 6 7 8 9 10 J Q K A".Split(' ');
	static readonly string[] effects = { "spade win", "heart win", "club win", "diamond win",
		"dealer does not qualify", "you lose", "big win" };
	Transform[] slots;
	/// <summary>
	/// IsPlaying("flip") is true only while the clip's length runs, so this set remembers every
	/// card seen flipping so that it still counts as face up afterwards.
	/// </summary>
	HashSet<Animation> flipped = new HashSet<Animation>();
	/// <summary>
	/// The text last shown on each table line (0 your cards, 1 dealer's cards, 2 best flushes, 3
	/// coins), so Show prints only changes.
	/// </summary>
	string[] shown = new string[4];
	GameObject lastEffect;

	public Host()
	{
		// Reset clears the objects, scenes and quiet names left by any earlier Host before this
		// one registers its own, so each Host starts at frame 0.
		Engine.Reset();
		Engine.scenes["mainmenu"] = MainMenu;
		Engine.scenes["start"] = Setup;
		Engine.scenes["play"] = Table;
		Engine.afterFrame = ShowTable;

		GlobalData data = Make<GlobalData>("globalData");
		data.gameObject.AddComponent<AudioSource>();
		data.sndButton = new AudioClip { name = "button" };
		data.sndCard = new AudioClip { name = "card" };
		data.sndFlip = new AudioClip { name = "flip" };
		data.sndWin = new AudioClip { name = "win" };
		data.sndLuckywin = new AudioClip { name = "luckywin" };
		data.sndFail = new AudioClip { name = "fail" };
		// 0.5 s at 0.05 s a frame is 10 frames, in which the scripts' Start and Update first run.
		Engine.Run(0.5f);
	}

	// Presses what the command names, then runs game time on.
	public void Do(string line)
	{
		// A word that is unknown or not open runs no game time.
		if (Press(line)) Engine.Run(commandTime);
	}

	public bool Press(string line)
	{
		// Splitting into at most two parts keeps the argument whole: "bet 40.7" gives "bet" and
		// "40.7". An empty line gives "", which matches no word and lists the commands.
		string[] words = line.Trim().Split(' ', 2);
		Command command;
		if (!commands.TryGetValue(words[0], out command))
			Say("Commands here: " + string.Join(", ", commands.Keys));
		else if (!command.open())
			Say(words[0] + " can't be pressed now");
		else {
			command.press(words.Length > 1 ? words[1].Trim() : "");
			return true;
		}
		return false;
	}

	static void Say(string line)
	{
		// Flushing first writes any engine line still held for repeat counting before this line,
		// so the output keeps its order.
		Engine.Flush();
		Engine.output.WriteLine(line);
	}

	static T Make<T>(string name) where T : Component, new()
	{
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>
	/// The command is open only while the button's object is active and interactable and the extra
	/// test passes, so a script hiding or disabling the button also closes its word.
	/// </summary>
	Button AddButton(string command, string name, Action click, Func<bool> open)
	{
		Button button = Make<Button>(name);
		button.onClick.AddListener(click);
		commands[command] = new Command {
			open = () => button.gameObject.activeSelf && button.interactable && open(),
			press = arg => button.onClick.Invoke()
		};
		return button;
	}

	/// <summary>
	/// Every scene builder calls this first. Without it the words would still press the previous
	/// scene's destroyed objects, and ShowTable would read old slots.
	/// </summary>
	void NewScene()
	{
		commands.Clear();
		slots = null;
		flipped.Clear();
		shown = new string[4];
	}

	void MainMenu()
	{
		NewScene();
		UIHandlerMain ui = Make<UIHandlerMain>("UIHandlerMain");
		Animator help = Make<Animator>("helpbox");
		AddButton("start", "Start", ui.OnStartClicked, always);
		AddButton("help", "Help", ui.OnHelpClicked, always);
		// close is accepted only while the helpbox Animator's Show bool is on.
		AddButton("close", "Close", ui.OnHelpCloseClicked, () => help.GetBool("Show"));
		AddButton("removeads", "Remove Ads", ui.OnRemoveAdsClicked, always);
		AddButton("quit", "Quit", ui.OnQuitClicked, always);
	}

	void Setup()
	{
		NewScene();
		UIHandlerStart ui = Make<UIHandlerStart>("UIHandlerStart");
		foreach (string field in new[] { "Cash", "Ante", "Flush", "Straight" }) {
			InputField input = Make<InputField>("Inp_" + field);
			// The text goes into the field unchecked, for example "ante 99999999999" or "" for a
			// bare "cash". What the setup script makes of it happens when start is pressed.
			commands[field.ToLower()] = new Command { open = always, press = text => input.text = text };
		}
		AddButton("back", "Back", ui.OnBackClicked, always);
		AddButton("start", "Start", ui.OnStartClicked, always);
	}

	void Table()
	{
		NewScene();
		MainLogic logic = Make<MainLogic>("mainLogic");
		UIHandler ui = Make<UIHandler>("UI");
		Animator call = Make<Animator>("CallDlg"), result = Make<Animator>("ResultDlg");
		Animator pause = Make<Animator>("PauseDlg"), bet = Make<Animator>("BetDlg"), help = Make<Animator>("helpbox");
		// These read the Animator bools that the game scripts set when they open the pause and bet
		// dialogs.
		Func<bool> paused = () => pause.GetBool("ShowPauseDlg"), betting = () => bet.GetBool("ShowBetDlg");
		// The pause and bet dialogs cover the buttons outside them.
		Func<bool> free = () => !paused() && !betting(), calling = () => free() && call.GetBool("ShowCallDlg");

		// The fields are set before any frame runs, so MainLogic's Start, called in the next
		// frame, finds them.
		logic.ui = ui.gameObject;
		logic.dlgCall = call.gameObject;
		logic.dlgResult = result.gameObject;
		logic.dlgBet = bet.gameObject;
		AddButton("fold", "Fold", ui.OnFoldClick, calling);
		// The call buttons go to the logic so it can hide or disable them, which AddButton's open
		// test then follows.
		logic.btnCall1 = AddButton("call1", "Call 1x", ui.OnCall1Click, calling);
		logic.btnCall2 = AddButton("call2", "Call 2x", ui.OnCall2Click, calling);
		logic.btnCall3 = AddButton("call3", "Call 3x", ui.OnCall3Click, calling);
		AddButton("pause", "Pause", ui.OnPauseClick, free);
		AddButton("continue", "btnContinue", ui.OnContinueClick, paused);
		AddButton("exit", "Exit", ui.OnExitClick, paused);
		AddButton("ok", "Bet", ui.OnBetClick, betting);
		AddButton("help", "Help", ui.OnHelpClicked, free);
		AddButton("close", "Close", ui.OnHelpCloseClicked, () => help.GetBool("Show"));
		Make<Text>("Text_BetWager");
		Make<Text>("Text_PauseTitle");
		Slider slider = Make<Slider>("Bet slider");
		slider.onValueChanged.AddListener(ui.OnBetWagerChanged);
		commands["bet"] = new Command { open = betting, press = n => slider.value = float.Parse(n) };

		// The card prototype carries a MeshRenderer and an Animation, so each copy the logic makes
		// has its own texture and flip clip for ShowTable to read.
		logic.cardMesh = new GameObject("card");
		logic.cardMesh.AddComponent<MeshRenderer>();
		logic.cardMesh.AddComponent<Animation>();
		logic.coinMesh = new GameObject("coin");
		// Slots 0-6 are the player's, 7-13 the dealer's.
		slots = new Transform[14];
		// x = i % 7 * 0.6 - 1.8 spreads each row from -1.8 to 1.8. Slot 9, for example, is at x =
		// 2 * 0.6 - 1.8 = -0.6 with z = 1.5 on the dealer's side.
		for (int i = 0; i < 14; i++) {
			slots[i] = Make<Animator>("card slot " + i).transform;
			slots[i].position = new Vector3(i % 7 * 0.6f - 1.8f, 0, i < 7 ? -1.5f : 1.5f);
			slots[i].rotation = Quaternion.Euler(i < 7 ? 90 : -90, 0, 0);
			// The slots' Animator changes, such as Highlight, are not printed; ShowTable reports
			// the best flushes instead.
			Engine.quiet.Add(slots[i].name);
		}
		logic.cardPositions = slots;
		// Index i is the rank i % 13 and the suit i / 13: 0 is 2♠, 12 is A♠, 13 is 2♥ and 51 is
		// A♦.
		logic.cardTextures = Enumerable.Range(0, 52).Select(i => new Texture { name = ranks[i % 13] + "♠♥♣♦"[i / 13] }).ToArray();
		logic.anteText = Make<Text>("Call dialog");
		logic.cashText = Make<TextMesh>("Cash");
		logic.payText = Make<TextMesh>("Pay");
		logic.payText.gameObject.AddComponent<Animator>();
		logic.resultText = Make<Text>("Result");
		// Only copies of these prototypes, named with "(Clone)", are matched as effects in
		// ShowTable.
		logic.particleObjs = effects.Select(name => new GameObject(name)).ToArray();
		logic.objFlush = new GameObject("Flush bet marker");
		logic.txtFlush = Make<TextMesh>("Flush bet");
		logic.txtFlushShadow = Make<TextMesh>("Flush bet shadow");
		logic.objStraight = new GameObject("Straight bet marker");
		logic.txtStraight = Make<TextMesh>("Straight bet");
		logic.txtStraightShadow = Make<TextMesh>("Straight bet shadow");
		Engine.quiet.Add("Flush bet shadow");
		Engine.quiet.Add("Straight bet shadow");

		Text type = Make<Text>("Bet type");
		// One BonusHandler for each side bet, both sharing the type text, slider and bet dialog.
		foreach (bool straight in new[] { false, true }) {
			BonusHandler spot = Make<BonusHandler>(straight ? "Straight spot" : "Flush spot");
			spot.mainLogic = logic;
			spot.isStraightBonus = straight;
			spot.typeText = type;
			spot.betSlider = slider;
			spot.dlgBet = bet.gameObject;
			spot.objFlush = logic.objFlush;
			spot.txtFlush = logic.txtFlush;
			spot.txtFlushShadow = logic.txtFlushShadow;
			spot.objStraight = logic.objStraight;
			spot.txtStraight = logic.txtStraight;
			spot.txtStraightShadow = logic.txtStraightShadow;
			// A click on a spot on the table reaches it whatever dialog is open.
			commands[straight ? "straightbet" : "flushbet"] = new Command { open = always, press = arg => spot.gameObject.SendMessage("OnMouseUp") };
		}
	}

	// After each frame on the table: the hands, the best flushes, the coin stack and the effect.
	void ShowTable()
	{
		// Skips frames off the table, and frames where the slot objects have been destroyed while
		// slots still holds them.
		if (slots == null || !slots[0]) return;
		string[] cards = new string[14];
		bool[] best = new bool[14];
		int faceUp = 0;
		foreach (Animation card in UnityEngine.Object.FindObjectsOfType<Animation>()) {
			// A card belongs to a slot only when its position equals that slot's exactly; cards
			// anywhere else are left out.
			int i = Array.FindIndex(slots, slot => slot.position.Equals(card.transform.position));
			if (i < 0) continue;
			if (card.IsPlaying("flip")) flipped.Add(card);
			// Only the dealer's slots, 7 to 13, count toward faceUp.
			if (i >= 7 && flipped.Contains(card)) faceUp++;
			cards[i] = card.GetComponent<MeshRenderer>().material.GetTexture(0).name;
			best[i] = slots[i].GetComponent<Animator>().GetBool("Highlight");
		}
		// Nothing is printed until all seven player slots hold a card.
		Show(0, cards.Take(7).Contains(null) ? null : "Your cards: " + string.Join(" ", cards.Take(7)));
		// While only some dealer cards are face up, Show is not called, so neither a partial hand
		// nor a repeat is printed.
		if (cards.Skip(7).Contains(null))
			Show(1, null);
		else if (faceUp == 0)
			Show(1, "Dealer's cards: ## ## ## ## ## ## ##");
		else if (faceUp == 7)
			Show(1, "Dealer's cards: " + string.Join(" ", cards.Skip(7)));
		// best comes from each slot Animator's Highlight bool. The dealer's half is indexed from
		// 7, so its i maps to best[i + 7].
		Show(2, !best.Contains(true) ? null : "Best flushes: yours " + string.Join(" ", cards.Take(7).Where((c, i) => best[i]))
			+ ", the dealer's " + string.Join(" ", cards.Skip(7).Where((c, i) => best[i + 7])));
		Transform[] all = UnityEngine.Object.FindObjectsOfType<Transform>();
		Show(3, "Coins: " + all.Count(t => t.name == "coin(Clone)"));
		// Only the first effect copy found is reported, and only when it differs from last
		// frame's, so an effect lasting several frames prints once.
		GameObject effect = all.Select(t => t.gameObject).FirstOrDefault(o => effects.Any(name => o.name == name + "(Clone)"));
		if (effect != null && effect != lastEffect) Say("Effect: " + effect.name.Replace("(Clone)", ""));
		lastEffect = effect;
	}

	void Show(int line, string text)
	{
		// A null clears the line without printing, so the same text coming back later is printed
		// again.
		if (text != shown[line] && text != null) Say(text);
		shown[line] = text;
	}
}
