// Stand-in for Unity's player loop as the host drives it: frames, input, application events, logs and caught exceptions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 0.02f;
        public static int FrameCount;
        public static List<Exception> Exceptions = new List<Exception>();
        public static bool Quiet;
        public static event Action FrameHook;
        public static event Action<string> LogHook;

        public static void RegisterScene(string name, Action build)
        {
            Engine.scenes[name] = build;
        }

        public static void Reset()
        {
            Engine.Reset();
            try
            {
                DG.Tweening.DOTween.KillAll();
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
            FrameHook = null;
            FrameCount = 0;
            lock (Exceptions)
                Exceptions.Clear();
        }

        // FixedUpdate, Update (Start first where due), coroutines, tweens, FrameHook, LateUpdate, scene loads, destroys, WaitForEndOfFrame.
        public static void Frame()
        {
            if (Engine.inFrame)
                throw new InvalidOperationException("EngineHost.Frame called inside a frame");
            Engine.inFrame = true;
            try
            {
                FrameCount++;
                Engine.framesSinceReset++;
                // Each frame advances time by exactly 0.02 seconds, so three frames after a reset
                // the time is 0.06. Unity instead advances time by the real duration of each
                // frame.
                Engine.time = Engine.framesSinceReset * 0.02;
                Engine.RunStarts();
                // FixedUpdate is sent exactly once per frame here. Unity may run it zero, one or
                // several times in a frame, depending on how much time has passed.
                Engine.SendAll(Engine.fixedUpdaters, "FixedUpdate");
                Engine.RunStarts();
                Engine.SendAll(Engine.updaters, "Update");
                Engine.RunCoroutines();
                try
                {
                    DG.Tweening.DOTween.Step(FrameTime);
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                }
                Action hook = FrameHook;
                if (hook != null)
                {
                    foreach (Action a in hook.GetInvocationList())
                    {
                        Engine.depth++;
                        try
                        {
                            a();
                        }
                        catch (Exception e)
                        {
                            Engine.Report(e);
                        }
                        finally
                        {
                            Engine.depth--;
                        }
                    }
                }
                Engine.RunStarts();
                Engine.SendAll(Engine.lateUpdaters, "LateUpdate");
                Engine.ScenePhase();
                Engine.inEndOfFrame = true;
                Engine.DestroyPhase();
                Engine.EndOfFrameCoroutines();
            }
            finally
            {
                Engine.inFrame = false;
                Engine.inEndOfFrame = false;
            }
        }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime));
            for (int i = 0; i < frames; i++)
                Frame();
        }

        public static void ApplicationPause(bool paused)
        {
            Engine.SendToActive("OnApplicationPause", new object[] { paused });
        }

        public static void ApplicationQuit()
        {
            Engine.SendToActive("OnApplicationQuit", null);
        }

        public static void MouseDown(GameObject go)
        {
            Input.mousePosition = Engine.ToScreen(go.transform.position);
            Engine.RunStarts();
            Engine.SendToObject(go, "OnMouseDown");
        }

        public static void MouseDrag(GameObject go, Vector2 worldPoint)
        {
            Input.mousePosition = Engine.ToScreen(new Vector3(worldPoint.x, worldPoint.y, 0f));
            Engine.RunStarts();
            Engine.SendToObject(go, "OnMouseDrag");
        }

        public static void MouseUp(GameObject go)
        {
            Engine.RunStarts();
            Engine.SendToObject(go, "OnMouseUp");
        }

        public static void Swipe(float deltaY)
        {
            var t = new Touch();
            t.phase = TouchPhase.Moved;
            t.deltaPosition = new Vector2(0f, deltaY);
            t.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            Input._touches = new Touch[] { t };
            try
            {
                Frame();
            }
            finally
            {
                Input._touches = new Touch[0];
            }
        }

        internal static void RaiseLog(string text)
        {
            Action<string> hook = LogHook;
            if (hook != null)
                hook(text);
        }
    }
}
