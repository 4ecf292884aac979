// The Unity player stand-in's console: starts the game, then reads the player's commands, one a
// line, from the file given as the argument or from standard input, running frames meanwhile.
// The option --no-viber starts it as a device without the Viber app.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // --no-viber: the device has no Viber app.
        AndroidJavaObject.HasViber = Array.IndexOf(args, "--no-viber") < 0;
        args = Array.FindAll(args, arg => arg != "--no-viber");
        var saves = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "match3-player");
        PlayerHost.Start(saves);

        var lines = new BlockingCollection<string>();
        var reader = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        new Thread(() =>
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        // A script runs its next command once the frames after the last one have settled.
        var settle = args.Length > 0 ? 0.5f : 0f;
        while (!Application.IsQuitRequested && !lines.IsCompleted)
        {
            if (lines.TryTake(out var command))
            {
                Console.Write(PlayerHost.Execute(command));
                Engine.RunFor(settle);
            }
            else
            {
                Engine.RunFor(1f / 60f);
            }
        }
        // As Unity does for a quitting app, the game's objects are released.
        Engine.Reset();
        return 0;
    }
}
