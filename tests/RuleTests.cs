/*
 * Checks game rules by driving the table through Table's helpers. Open sets cash, ante and side
 * bets, queues a deal and starts play. Call and Fold then press a button, run game time, and
 * compare the shown result with the change in MainLogic's player cash. A deal queued during one
 * step is drawn for the next hand, so each step checks the hand already dealt and sets up the
 * following one.
 */
using UnityEngine;
using Xunit;
using static Table;

// The rules the jobs rest on, on paths the job tests don't take.
public class RuleTests
{
	// Calls 1x on the hand on the table, checks the result, then deals the next cards.
	static void Call(Host host, string result, int paid, string effect, string next)
	{
		// Cash is read before the press so the check covers only this hand's net payout, which is
		// negative on a loss.
		int cash = Logic.playerCash;
		host.Play("call1", 4);
		Assert.Equal(result, Shown("Result"));
		Assert.Equal(cash + paid, Logic.playerCash);
		Assert.NotNull(GameObject.Find(effect + "(Clone)"));
		if (next != null) Deal(next);
		Engine.Run(11);
	}

	// Folds the hand on the table, checks what the side bets paid, then deals the next cards.
	static void Fold(Host host, string result, int paid, string next)
	{
		int cash = Logic.playerCash;
		host.Play("fold", 2);
		// A null result means no side bet paid, so the result dialog must stay closed.
		Assert.Equal(result != null, Showing("ResultDlg", "ShowResultDlg"));
		if (result != null) Assert.Equal(result, Shown("Result"));
		Assert.Equal(cash + paid, Logic.playerCash);
		if (next != null) Deal(next);
		Engine.Run(10);
	}

	[Fact]
	public void DealerQualifiesWithThreeSuitedToANineOrMore()
	{
		const string player = "8s 6s 3s 7h 4c Kd 2d ";
		// Both side bets are zero, so only the ante and the call decide the payout.
		Host host = Open(player + "2h 5h 9c Jc 4d Qd As", flush: 0, straight: 0);
		Call(host, "Dealer does not qualify", 25, "dealer does not qualify", player + "8h 5h 2h Jc 9d Qs 10c");
		// Dealer 8h 5h 2h, three suited topped by an 8, does not qualify. The next deal, 9h 5h 2h,
		// qualifies and beats the player's spades.
		Call(host, "Dealer does not qualify", 25, "dealer does not qualify", player + "9h 5h 2h Jc 8d Qs 10c");
		Call(host, "You Lose", -25, "you lose", null);
	}

	[Fact]
	public void EqualFlushesGoByTheHighestCardsAndAnExactTieIsADraw()
	{
		const string player = "Kc 9c 5c 2c 3s 7d Js ";
		Host host = Open(player + "Kh 8h 6h 3h 4s 10d Qs", flush: 0, straight: 0);
		// Both flushes start with a K, then 9 beats 8, so ante plus call pays 50. The next dealer
		// flush has the same ranks.
		Call(host, "You Win!", 50, "club win", player + "Kh 9h 5h 2h 4s 10d Qs");
		int cash = Logic.playerCash;
		host.Play("call1", 4);
		Assert.Equal("Draw", Shown("Result"));
		Assert.Equal(cash, Logic.playerCash);
	}

	[Fact]
	public void FlushBonusTableAndTheCallsOfferedByFlushLength()
	{
		const string dealer = " Kc Jc 9c Kd Jd 9d Kh";
		Host host = Open("As Qs 10s 8s 3h 5c 7d" + dealer, straight: 0);
		// Four spades offer no 2x call. Five offer 2x and six offer 3x.
		Assert.Null(GameObject.Find("Call 2x"));
		// Payouts are multiples of the 25 flush bet: four suited pay 1x, five 10x, six 100x and
		// seven 1000x.
		Fold(host, "Flush Bet Win 1x", 25, "As Qs 10s 8s 6s 5c 7d" + dealer);
		Assert.NotNull(GameObject.Find("Call 2x"));
		Assert.Null(GameObject.Find("Call 3x"));
		Fold(host, "Flush Bet Win 10x", 250, "As Qs 10s 8s 6s 4s 7d" + dealer);
		Assert.NotNull(GameObject.Find("Call 2x"));
		Assert.NotNull(GameObject.Find("Call 3x"));
		Fold(host, "Flush Bet Win 100x", 2500, "As Qs 10s 8s 6s 4s 2s" + dealer);
		Fold(host, "Flush Bet Win 1000x", 25000, null);
	}

	[Fact]
	public void StraightFlushBonusNeedsAnUnbrokenRunAndTheAceCountsHighAndLow()
	{
		const string dealer = " 2h 4h 6c 8c 10d Qd Kc";
		Host host = Open("5s 6s 8s 9s Jh 2c 4d" + dealer, flush: 0);
		// 5 6 8 9 is broken and pays nothing. A-2-3 and Q-K-A both pay 7x of 25, which is 175.
		Fold(host, null, 0, "As 2s 3s 9h Jc 5d 7h" + dealer);
		Fold(host, "Stright Flush Bet Win 7x", 175, "Qs Ks As 9h Jc 5d 7h" + dealer);
		Fold(host, "Stright Flush Bet Win 7x", 175, null);
	}

	[Fact]
	public void GameOverCountsWhatTheFoldPaid()
	{
		Host host = Open(JobTests.NoPay, 80, 25, 10, 0);
		Deal("As Qs 10s 8s 6s 5c 7d Kc Jc 9c Kd Jd 9d Kh");
		host.Do("fold");
		Assert.Equal(10, Logic.playerCash);
		Fold(host, "Flush Bet Win 10x", 100, null);
		Assert.False(Showing("PauseDlg", "ShowPauseDlg"));
		Assert.Equal(110 - 35, Logic.playerCash);
	}

	[Fact]
	public void BetDialogNeedsADollarAndOpensOneAtATime()
	{
		Host host = Open(null, 50, 25, 0, 0);
		host.Do("flushbet");
		Assert.False(Showing("BetDlg", "ShowBetDlg"));

		host = Open(null);
		host.Do("flushbet");
		host.Do("straightbet");
		Assert.Equal("Flush\nBonus", Shown("Bet type"));
		host.Do("bet 30");
		host.Do("ok");
		Assert.Equal(30, Logic.bonusFlush);
		Assert.Equal(25, Logic.bonusStraight);
	}

	[Fact]
	public void AnteIsCappedAtHalfTheCash()
	{
		// An ante of 80 exceeds half of 100, so it is cut to 50 and leaves 50 cash.
		Open(null, 100, 80, 0, 0);
		Assert.Equal(50, Logic.anteWager);
		Assert.Equal(50, Logic.playerCash);
	}
}
