using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in engine's state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Table
{
	static readonly string[] ranks = "2 3 4 5 6 7 8 9 10 J Q K A".Split(' ');

	// Queues a deal through the scripts' own shuffle and draw: the deck keeps its order and the
	// cards are picked by index, the player's seven first (e.g. "As 10h ...", suits s h c d).
	public static void Deal(string cards)
	{
		for (int i = 0; i < 52; i++) UnityEngine.Random.queue.Enqueue(i);
		foreach (string card in cards.Split(' '))
			UnityEngine.Random.queue.Enqueue("shcd".IndexOf(card[card.Length - 1]) * 13 + Array.IndexOf(ranks, card.Substring(0, card.Length - 1)));
	}

	public static Host Launch()
	{
		Engine.output = new StringWriter();
		return new Host();
	}

	// From the menu through the setup to the table, with these cards dealt first.
	public static Host Open(string cards, int cash = 1000, int ante = 25, int flush = 25, int straight = 25)
	{
		Host host = Launch();
		host.Do("start");
		host.Do("cash " + cash);
		host.Do("ante " + ante);
		host.Do("flush " + flush);
		host.Do("straight " + straight);
		if (cards != null) Deal(cards);
		host.Do("start");
		return host;
	}

	public static MainLogic Logic { get { return GameObject.Find("mainLogic").GetComponent<MainLogic>(); } }

	public static string Output { get { return Engine.output.ToString(); } }

	public static string Shown(string name)
	{
		GameObject o = GameObject.Find(name);
		return o.GetComponent<Text>() != null ? o.GetComponent<Text>().text : o.GetComponent<TextMesh>().text;
	}

	public static bool Showing(string name, string param)
	{
		return GameObject.Find(name).GetComponent<Animator>().GetBool(param);
	}

	// Presses and lets game time run on for the given seconds.
	public static void Play(this Host host, string command, float seconds)
	{
		Assert.True(host.Press(command), command);
		Engine.Run(seconds);
	}
}
