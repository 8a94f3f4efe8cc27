/*
 * Reads input lines until quit or end of input, echoing each before the player's reply.
 */
using System;
using UnityEngine;

var player = new Player();
Console.Write(player.Report());
string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    Console.Write(player.Run(line));
}
