// Stand-in for the Firebase SDK's Firebase.DynamicLinks: the host raises a link with RaiseLink(url); it reaches the DynamicLinkReceived handlers on the main thread at the next frame, or is held until a handler subscribes.
using System;
using System.Collections.Generic;
using CI.HttpClient.Core;
using UnityEngine;

namespace Firebase.DynamicLinks
{
    public class ReceivedDynamicLink
    {
        public Uri Url;
    }

    public class ReceivedDynamicLinkEventArgs : EventArgs
    {
        public ReceivedDynamicLink ReceivedDynamicLink;
    }

    public static class DynamicLinks
    {
        static readonly object gate = new object();
        static EventHandler<ReceivedDynamicLinkEventArgs> handlers;
        static readonly List<string> held = new List<string>();

        // Scripts subscribe from a worker thread (inside the dependency check's ContinueWith).
        public static event EventHandler<ReceivedDynamicLinkEventArgs> DynamicLinkReceived
        {
            add
            {
                lock (gate)
                {
                    handlers += value;
                    foreach (string url in held)
                    {
                        MainThreadDispatcher.Instance.Enqueue(() => Deliver(url));
                    }
                    held.Clear();
                }
            }
            remove
            {
                lock (gate)
                {
                    handlers -= value;
                }
            }
        }

        // Host side: a dynamic link opened the app.
        public static void RaiseLink(string url)
        {
            Debug.Log("[Firebase] dynamic link " + url);
            MainThreadDispatcher.NextFrame(() => Deliver(url));
        }

        static void DropDestroyed()
        {
            foreach (var d in handlers?.GetInvocationList() ?? new Delegate[0])
            {
                if (d.Target is UnityEngine.Object o && o == null)
                {
                    handlers -= (EventHandler<ReceivedDynamicLinkEventArgs>)d;
                }
            }
        }

        static void Deliver(string url)
        {
            EventHandler<ReceivedDynamicLinkEventArgs> current;
            lock (gate)
            {
                // Handlers of objects destroyed since (earlier games in this process, some subscribing
                // late) are dropped; a link with no handler yet waits for the script's subscription.
                DropDestroyed();
                current = handlers;
                if (current == null)
                {
                    held.Add(url);
                    Debug.Log("[Firebase] dynamic link held until a handler subscribes: " + url);
                    return;
                }
            }
            current(null, new ReceivedDynamicLinkEventArgs { ReceivedDynamicLink = new ReceivedDynamicLink { Url = new Uri(url) } });
        }
    }
}
