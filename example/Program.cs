// Starts the game on the stand-in engine and reads one command a line until quit or the end of input.
using System;
using UnityEngine;

Host host = new Host();
while (!Application.quitting) {
	if (!Console.IsInputRedirected) Console.Write("> ");
	string line = Console.ReadLine();
	if (line == null) break;
	host.Do(line);
}
