// The short example that does Unity's part: it builds what the start scene holds, starts the
// game-server stand-in, runs the frame loop at 60 frames a second and reads the player's and the
// screen's part from standard input (see README).
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using UnityEngine;

namespace Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var server = Boot.StartServer();
            Boot.BuildScene();
            var lines = new BlockingCollection<string>();
            Task.Run(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            });
            float waitLeft = 0;
            var clock = System.Diagnostics.Stopwatch.StartNew();
            long frames = 0;
            while (!Boot.QuitRequested)
            {
                // 60 frames a second of real time, so what the game waits for outside the
                // frame loop (its server, the SDK) answers within the frames it expects.
                long ahead = (long)(++frames * 1000 / 60) - clock.ElapsedMilliseconds;
                if (ahead > 0) Thread.Sleep((int)ahead);
                Boot.Frame();
                if (waitLeft > 0) { waitLeft -= Boot.FrameTime; continue; }
                if (lines.IsCompleted) break;
                if (!lines.TryTake(out var cmd)) continue;
                waitLeft = Boot.Command(cmd);
            }
            server.Stop();
            return 0;
        }
    }
}
