// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass: no Java here; every call is logged and recorded in AndroidJavaObject.Calls. A "setText"/"getText" pair (the clipboard plugin) keeps its text in GUIUtility.systemCopyBuffer.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // Test hook: "class.member(args)" for every call, in order.
        public static List<string> Calls = new List<string>();

        readonly string className;

        public AndroidJavaObject(string className, params object[] args) : this(className, false)
        {
            Record("new", args);
        }

        // Objects answered by calls, and classes, are not recorded as constructed.
        protected AndroidJavaObject(string className, bool answered)
        {
            this.className = className;
        }

        public override string ToString()
        {
            return className;
        }

        void Record(string member, object[] args)
        {
            string call = className + "." + member + (args == null ? "" : "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")");
            Calls.Add(call);
            Debug.Log("[Android] " + call);
        }

        // args null: a static field. An object answer is a new stand-in named class.member; a string answer is the member's name (getText: the clipboard text).
        object Answer(System.Type type, string member, object[] args)
        {
            Record(member, args);
            if (member == "setText" && args != null && args.Length == 1)
            {
                GUIUtility.systemCopyBuffer = args[0] as string;
            }
            if (type == typeof(string))
            {
                return member == "getText" ? GUIUtility.systemCopyBuffer : member;
            }
            if (type == typeof(AndroidJavaObject))
            {
                return new AndroidJavaObject(className + "." + member, true);
            }
            return null;
        }

        public void Call(string methodName, params object[] args)
        {
            Answer(null, methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Answer(typeof(T), methodName, args) is T result ? result : default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Answer(null, methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Answer(typeof(T), methodName, args) is T result ? result : default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Answer(typeof(T), fieldName, null) is T result ? result : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
        }
    }
}
