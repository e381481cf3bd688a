// The start: does Unity's part for the game (scenes, frames, input) and reads the player's commands
// from standard input or from the file named on the command line.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = Scenes.First;
        TextReader input = Console.In;
        bool echo = Console.IsInputRedirected;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
            else { input = File.OpenText(args[i]); echo = true; }
        }
        Scenes.Register();
        Engine.Reset();
        Engine.LoadScene(scene);
        string line;
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (echo) Console.WriteLine("> " + line);
            if (line == "quit") break;
            try { Console.Write(Commands.Execute(line)); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        return 0;
    }
}
