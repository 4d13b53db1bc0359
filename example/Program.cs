// The example host: does the engine's part for the scripts in src/. It builds the scene named on the command line
// (GameFlowScene when none is), runs its frames, and takes a player's commands from standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.register();
        Player.start(args.Length > 0 ? args[0] : "GameFlowScene");
        string line;
        while (!EngineHost.quitrequested && (line = Console.ReadLine()) != null)
        {
            string result = Player.command(line);
            if (result.Length > 0)
            {
                Console.WriteLine(result);
            }
        }
    }
}
