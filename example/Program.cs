// The start: a console host that does Unity's part for the game's scripts (see README).
// It builds the world in code, runs the frame loop and reads typed commands from stdin.
using System;
using UnityEngine;

public static class Program {
    public static int Main(string[] args) {
        for (int i = 0; i + 1 < args.Length; i++) {
            if (args[i] == "--lang") Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[i + 1], true);
        }
        Host.Boot();
        string line;
        while ((line = Console.ReadLine()) != null) {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (line == "quit") break;
            Console.Write(Host.Run(line));
        }
        // Quitting destroys the scene's objects (OnDisable, OnDestroy), as Unity does on quit.
        EngineLoop.Reset();
        return 0;
    }
}
