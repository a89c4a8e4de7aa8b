// Starts the game and plays what is typed on standard input, one command a line.
using System;
using UnityEngine;

Host.Launch();
string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
{
	Host.Do(line);
}
