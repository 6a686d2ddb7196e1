// The start: builds the scenes, loads the first one (or the one named as argument) and runs frames
// from typed commands, one a line: tap X Y, down X Y, move X Y, up, touch ID X Y, release ID,
// wait SECONDS, screen, quit. Coordinates are screen pixels from the top-left.
using System;
using System.Globalization;
using UnityEngine;

Scenes.Register();
Host.UsePlayerPrefsFile("playerprefs.txt");
Host.LoadScene(args.Length > 0 ? args[0] : "ShellUI");
Host.Frame();
string line;
while ((line = Console.ReadLine()) != null)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) continue;
	Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
	try
	{
		switch (words[0])
		{
			case "tap": Host.Tap(number(1), number(2)); break;
			case "down": Host.PointerDown(number(1), number(2)); Host.Frame(); break;
			case "move": Host.PointerMove(number(1), number(2)); Host.Frame(); break;
			case "up": Host.PointerUp(); Host.Frame(); break;
			case "touch": Host.Touch((int)number(1), number(2), number(3)); Host.Frame(); break;
			case "release": Host.Release((int)number(1)); Host.Frame(); break;
			case "wait": Host.Run(number(1)); break;
			case "screen":
				Console.WriteLine("[screen] " + Application.loadedLevelName);
				foreach (GUI.Drawn drawn in Host.ScreenRecord) Console.WriteLine("  " + drawn);
				break;
			case "quit": return;
			default: Console.WriteLine("commands: tap X Y, down X Y, move X Y, up, touch ID X Y, release ID, wait SECONDS, screen, quit"); break;
		}
	}
	catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
	{
		Console.WriteLine("? " + line);
	}
}
