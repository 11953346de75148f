/*
 * Xunit tests that each start a new Host, drive it with the same typed commands the console loop
 * reads, and then check the scene's objects, the Animator bools that open dialogs, the printed
 * output and the wagers. Launch, Open, Deal, Play, Shown, Showing, Output and Logic come from the
 * statically imported Table. Each Host resets the engine, so every test, and every second Launch
 * inside a test, starts at frame 0 with no objects left over. A card string lists the player's
 * seven cards, then the dealer's seven.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Table;

// One test a job of ../shared/JOBS.md, driven as the example drives the game.
public class JobTests
{
	// Cards for a round in which no side bet pays: the player's seven, then the dealer's.
	public const string NoPay = "As Qs 9h 7h 4c 2c Jd Ks 10s 8h 6h 5c 3c 9d";

	/// <summary>
	/// The same globalData instance is found after start loads the setup scene, so that object
	/// survives the scene change while the main menu's objects do not.
	/// </summary>
	[Fact]
	public void LaunchKeepsGlobalDataAndPutsTheBannerAtTheTop()
	{
		Host host = Launch();
		GameObject data = GameObject.Find("globalData");
		Assert.NotNull(GameObject.Find("UIHandlerMain"));
		Assert.Contains("[banner ad shown at TopCenter]", Output);
		Assert.Equal(MoPubAdPosition.TopCenter, MoPub.bannerPosition);
		host.Do("start");
		Assert.NotNull(GameObject.Find("Inp_Cash"));
		Assert.Same(data, GameObject.Find("globalData"));
	}

	[Fact]
	public void SoundsPlayTheirClipsAndAnUnknownNamePlaysNothing()
	{
		Launch();
		GlobalData data = GameObject.Find("globalData").GetComponent<GlobalData>();
		foreach (string sound in new[] { "button", "card", "flip", "win", "luckywin", "fail" }) {
			data.playSound(sound);
			Assert.Equal(sound, data.GetComponent<AudioSource>().clip.name);
		}
		// An unknown sound name leaves the clip as "fail" from the last pass of the loop and adds
		// no line, so "♪ fail" is still the last thing written.
		data.playSound("drum");
		Engine.Run(0.1f);
		Assert.Equal("fail", data.GetComponent<AudioSource>().clip.name);
		Assert.EndsWith("♪ fail\n", Output);
	}

	[Fact]
	public void MainMenuButtons()
	{
		Host host = Launch();
		host.Do("help");
		Assert.True(Showing("helpbox", "Show"));
		host.Do("close");
		Assert.False(Showing("helpbox", "Show"));
		host.Do("removeads");
		Assert.Equal(GameObject.Find("UIHandlerMain").GetComponent<UIHandlerMain>().url, Application.openedURL);
		host.Do("quit");
		Assert.True(Application.quitting);
		Assert.False(MoPub.bannerShown);
	}

	[Fact]
	public void SetupShowsTheDefaultsAndClampsWhatIsTyped()
	{
		Host host = Launch();
		host.Do("start");
		Assert.Equal(new[] { "1000", "25", "25", "25" }, new[] { "Inp_Cash", "Inp_Ante", "Inp_Flush", "Inp_Straight" }.Select(Shown));
		host.Do("back");
		Assert.NotNull(GameObject.Find("UIHandlerMain"));
		// Out-of-range setup values are clamped: cash 200000 becomes 100000, ante 0 becomes 1,
		// flush -3 becomes 0 and straight 10001 becomes 10000. The first deal then takes 1 + 0 +
		// 10000.
		Open(null, 200000, 0, -3, 10001);
		GlobalData data = GameObject.Find("globalData").GetComponent<GlobalData>();
		Assert.Equal(new[] { 100000, 1, 0, 10000 }, new[] { data.playerCash, data.anteWager, data.bonusFlush, data.bonusStraight });
		Assert.Equal(100000 - 1 - 10000, Logic.playerCash);
		host = Launch();
		host.Do("start");
		// An empty cash entry and an oversized ante still end at 1000 - 75, the same as the
		// default cash of 1000 less three wagers of 25.
		host.Do("cash");
		host.Do("ante 99999999999");
		host.Do("start");
		Assert.Equal(1000 - 75, Logic.playerCash);
	}

	[Fact]
	public void DealTakesTheWagersAndOffersTheCalls()
	{
		Open("As Ks 9s 5s 2h 3c 7d Qh 10h 8c 6c 4d Jd 2c");
		// 925 = 1000 - 25 ante - 25 flush bet - 25 straight bet.
		Assert.Equal(925, Logic.playerCash);
		Assert.Equal("925", Shown("Cash"));
		Assert.Equal(15, Object.FindObjectsOfType<Transform>().Count(t => t.name == "coin(Clone)"));
		Assert.Contains("Your cards: A♠ K♠ 9♠ 5♠ 2♥ 3♣ 7♦\n", Output);
		Assert.Contains("Dealer's cards: ## ## ## ## ## ## ##\n", Output);
		Assert.True(Showing("CallDlg", "ShowCallDlg"));
		Assert.True(GameObject.Find("Call 1x").GetComponent<Button>().interactable);
		Assert.Null(GameObject.Find("Call 2x"));
		Assert.Null(GameObject.Find("Call 3x"));
		Assert.Equal("Ante: 25", Shown("Call dialog"));
		Assert.NotNull(GameObject.Find("Flush bet marker"));
		Assert.Equal("25", Shown("Straight bet"));
		// Started on its own, the table deals with its fallback wagers.
		Launch();
		Object.Destroy(GameObject.Find("globalData"));
		Application.LoadLevel("play");
		Engine.Run(5);
		Assert.Equal(96, Logic.playerCash);
		Assert.True(Showing("CallDlg", "ShowCallDlg"));
	}

	[Fact]
	public void CallFlipsTheDealersCardsAndSettlesTheRound()
	{
		Host host = Open("As Js 9s 6s 3s 2h 5c Kh 10h 7h 4h 2d 8c Qd");
		Assert.Null(GameObject.Find("Call 3x"));
		// After a 2x call the flush bet pays 10x, so 250 = 10 × 25 of the 1250 total.
		host.Play("call2", 4);
		Assert.Contains("Dealer's cards: K♥ 10♥ 7♥ 4♥ 2♦ 8♣ Q♦\n", Output);
		Assert.Contains("Best flushes: yours A♠ J♠ 9♠ 6♠ 3♠, the dealer's K♥ 10♥ 7♥ 4♥\n", Output);
		Assert.Equal("You Win!\nFlush Bet Win 10x", Shown("Result"));
		Assert.Equal(925 + 25 + 50 + 250, Logic.playerCash);
		Assert.NotNull(GameObject.Find("big win(Clone)"));
		Assert.True(Showing("ResultDlg", "ShowResultDlg"));
		// About 4.5 s later the result dialog has closed, and 6.5 s after that the next deal has
		// taken its 75 and offers the calls again.
		Engine.Run(4.5f);
		Assert.False(Showing("ResultDlg", "ShowResultDlg"));
		Engine.Run(6.5f);
		Assert.True(Showing("CallDlg", "ShowCallDlg"));
		Assert.Equal(1250 - 75, Logic.playerCash);
	}

	[Fact]
	public void FoldPaysOnlyTheSideBetsAndDealsAgain()
	{
		Host host = Open("Ah Qh 9h 5h 2s 7c Jd Ks 10s 8c 6c 4d 3d Kd");
		host.Play("fold", 2);
		Assert.False(Showing("CallDlg", "ShowCallDlg"));
		Assert.True(Showing("ResultDlg", "ShowResultDlg"));
		Assert.Equal("Flush Bet Win 1x", Shown("Result"));
		// Folding loses the ante, but the flush bet still pays 1x: 925 + 25 = 950.
		Assert.Equal(925 + 25, Logic.playerCash);
		// The next shuffle passes each card through the first slot, leaving there the K♦ dealt here.
		foreach (int slot in Enumerable.Repeat(0, 51).Append(51).Concat(Enumerable.Range(0, 14)))
			Random.queue.Enqueue(slot);
		Engine.Run(10);
		Assert.True(Showing("CallDlg", "ShowCallDlg"));
		Assert.Equal(950 - 75, Logic.playerCash);
		Assert.Contains("Your cards: K♦ 2♠ 3♠ 4♠ 5♠ 6♠ 7♠\n", Output);
	}

	[Fact]
	public void SideBetsPayWhateverTheMainHandDid()
	{
		Host host = Open("4h 5h 6h 9h 2s 7c Jd Ad Kd Qd 10d 8d 3c 3s");
		host.Play("call1", 4);
		Assert.Equal("You Lose\nFlush Bet Win 1x, Stright Flush Bet Win 7x", Shown("Result"));
		// The hand loses its 25, while the side bets pay 25 at 1x and 175 at 7x of 25.
		Assert.Equal(925 - 25 + 25 + 175, Logic.playerCash);
	}

	[Fact]
	public void BetDialogStoresTheNewBetForTheNextDeal()
	{
		Host host = Open(NoPay);
		host.Do("flushbet");
		Assert.True(Showing("BetDlg", "ShowBetDlg"));
		Assert.Equal("Flush\nBonus", Shown("Bet type"));
		Slider slider = GameObject.Find("Bet slider").GetComponent<Slider>();
		Assert.Equal(900, slider.maxValue);
		Assert.Equal(25, slider.value);
		// The slider takes 40.7 as typed, but ok stores 40, which the next deal takes with the
		// ante and straight bet: 925 - 25 - 40 - 25.
		host.Do("bet 40.7");
		Assert.Equal("40.7", Shown("Text_BetWager"));
		host.Do("ok");
		Assert.False(Showing("BetDlg", "ShowBetDlg"));
		Assert.Equal(40, Logic.bonusFlush);
		Assert.Equal("40", Shown("Flush bet"));
		Deal(NoPay);
		host.Do("fold");
		Assert.Equal(925 - 25 - 40 - 25, Logic.playerCash);
	}

	[Fact]
	public void PauseHoldsTheNextRoundAndExitGoesToTheSetup()
	{
		Host host = Open(NoPay);
		host.Do("pause");
		Assert.Equal("PAUSED", Shown("Text_PauseTitle"));
		Assert.True(Showing("PauseDlg", "ShowPauseDlg"));
		host.Do("continue");
		Assert.False(Showing("PauseDlg", "ShowPauseDlg"));
		// Press runs no game time, so the pause lands before the next deal. The call dialog then
		// stays hidden until continue.
		host.Press("fold");
		host.Do("pause");
		Assert.False(Showing("CallDlg", "ShowCallDlg"));
		host.Do("continue");
		Assert.True(Showing("CallDlg", "ShowCallDlg"));
		host.Do("pause");
		host.Do("exit");
		Assert.NotNull(GameObject.Find("Inp_Cash"));
	}

	[Fact]
	public void GameOverWhenTheCashCannotCoverTheWagers()
	{
		Host host = Open(null, 60, 25, 0, 0);
		// Each Do runs 15 s, which is enough for the next deal: 60 - 25 - 25 = 10 after the first
		// fold, and 10 can't cover the next 25 ante.
		host.Do("fold");
		Assert.Equal(10, Logic.playerCash);
		host.Do("fold");
		Assert.Equal("Your balance isn't enough.\nPlease add money.", Shown("Text_PauseTitle"));
		Assert.True(Showing("PauseDlg", "ShowPauseDlg"));
		Assert.Null(GameObject.Find("btnContinue"));
		Assert.False(Showing("CallDlg", "ShowCallDlg"));
		Assert.Equal(60, Logic.playerCash);
		host.Do("exit");
		Assert.NotNull(GameObject.Find("Inp_Cash"));
	}

	[Fact]
	public void HelpOnTheTable()
	{
		Host host = Open(null);
		host.Do("help");
		Assert.True(Showing("helpbox", "Show"));
		host.Do("close");
		Assert.False(Showing("helpbox", "Show"));
	}
}
