// The example: starts the scenes and runs 60 frames a second in real time, reading a user's input
// lines from standard input while the frames run, until the input ends or the app quits.
//   wait S | click NAME | drag NAME DY | key KEY | select NAME VALUE | screen | quit
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // A run never posts to the product's own server: without a setting, the version check
        // goes to the stand-in's default address on this machine.
        if (Environment.GetEnvironmentVariable("METRONOME_API_URL") == null)
        {
            Environment.SetEnvironmentVariable("METRONOME_API_URL", "http://127.0.0.1:18765/metronome/");
        }
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        long frames = 0;
        Driver.pace = () =>
        {
            frames++;
            int ahead = (int)(frames * 1000 / 60 - clock.ElapsedMilliseconds);
            if (ahead > 0) Thread.Sleep(ahead);
        };
        Driver.start();
        while (!Engine.quitRequested && !lines.IsCompleted)
        {
            string line;
            if (!lines.TryTake(out line))
            {
                Driver.frame();
                continue;
            }
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            KeyCode key;
            if (words[0] == "key" && (words.Length != 2 || !Enum.TryParse(words[1], true, out key))) words[0] = "?";
            switch (words[0] + "/" + words.Length)
            {
                case "wait/2": Driver.wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "click/2": Driver.click(words[1]); break;
                case "drag/3": Driver.drag(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); break;
                case "key/2": Driver.key(Enum.Parse<KeyCode>(words[1], true)); break;
                case "select/3": Driver.select(words[1], words[2]); break;
                case "screen/1": Driver.screen(); break;
                case "quit/1": return;
                default: Console.WriteLine("commands: wait S | click NAME | drag NAME DY | key KEY | select NAME VALUE | screen | quit"); break;
            }
        }
    }
}
