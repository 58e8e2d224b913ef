// Stand-in for the HTTP library's main-thread dispatcher (CI.HttpClient.Core): queues actions from any thread and runs them on the main thread, drained once per frame from EngineHost.FrameHook. The other service stand-ins deliver their callbacks through it too.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace CI.HttpClient.Core
{
    public class MainThreadDispatcher : IDispatcher
    {
        public static readonly MainThreadDispatcher Instance = new MainThreadDispatcher();

        readonly ConcurrentQueue<(int game, Action action)> queue = new ConcurrentQueue<(int, Action)>();
        readonly List<Task> inFlight = new List<Task>();
        volatile int game;
        float lastTime;

        // Main thread only. EngineHost.Reset sets Time.time back to 0 and drops FrameHook subscribers:
        // seen here, it starts a new game, whose frames skip what the previous game queued.
        public int Game()
        {
            if (Time.time < lastTime)
            {
                game++;
            }
            lastTime = Time.time;
            return game;
        }

        // Main thread only; hooks the drain again after a Reset (never twice). Answers the current game.
        public int Hook()
        {
            EngineHost.FrameHook -= Drain;
            EngineHost.FrameHook += Drain;
            return Game();
        }

        public void Enqueue(Action action)
        {
            Enqueue(game, action);
        }

        public void Enqueue(int forGame, Action action)
        {
            queue.Enqueue((forGame, action));
        }

        // Main thread only: work (a loopback request) whose outcome is queued when it ends; the next
        // drain waits for it, so its callback comes at a frame, not at some wall-clock moment.
        public void Track(Task task)
        {
            inFlight.Add(task);
        }

        // Runs the action at the next frame (main thread callers).
        public static void NextFrame(Action action)
        {
            Instance.Hook();
            Instance.Enqueue(action);
        }

        // Runs what was queued before this frame; what those actions queue runs next frame.
        // An exception escapes to the engine (which records it); the rest run next frame.
        void Drain()
        {
            Task.WaitAll(inFlight.ToArray(), TimeSpan.FromSeconds(15));
            inFlight.Clear();
            int current = Game();
            int count = queue.Count;
            for (int i = 0; i < count && queue.TryDequeue(out var item); i++)
            {
                if (item.game == current)
                {
                    item.action();
                }
            }
        }
    }
}
