// The host: starts the game on its data folder and drives it with text commands, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Runs the game on the data folder given as the first argument, or "data" when there is none,
    /// then feeds it one command per input line until a quit command or the end of input.
    /// </summary>
    public static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "data");
        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null)
        {
            // With redirected input each non-blank command is echoed with a "> " prefix, so a
            // transcript shows every command above its output.
            if (Console.IsInputRedirected && line.Trim().Length > 0)
            {
                Console.WriteLine("> " + line.Trim());
            }
            string output = Host.Execute(line);
            if (output.Length > 0)
            {
                // Output ending in newlines, as show's does, loses them here because WriteLine
                // adds its own.
                Console.WriteLine(output.TrimEnd('\n'));
            }
        }
        // When input runs out without a quit command, quit is still sent so the game's quit
        // handling runs while the save server is up; Stop comes only after it.
        if (!Host.Quit)
        {
            Host.Execute("quit");
        }
        Host.Stop();
    }
}

public static class Host
{
    /// <summary>
    /// Returned for an unknown command and appended to every error message.
    /// </summary>
    public const string Usage = "commands: wait S | show | tap ID | drag ID X Y | drag ID #ID | swipe DY | call TYPE[#N] METHOD [ARGS] | pause | resume | link URL | quit";
    /// <summary>
    /// Set true only by the quit command and cleared by Start; Main's read loop ends once it is
    /// true.
    /// </summary>
    public static bool Quit;
    /// <summary>
    /// The save server of the current run; Stop shuts it down and clears the field, so Stop can be
    /// called more than once.
    /// </summary>
    static SaveServerStub server;
    /// <summary>
    /// Ids handed out by show, keyed by object reference. Entries are removed only by Start's
    /// Clear, so within one run an id never passes to a second object.
    /// </summary>
    static readonly Dictionary<GameObject, int> ids = new Dictionary<GameObject, int>(ReferenceEqualityComparer.Instance);

    // Data folder: Application.persistentDataPath, and the save server's files in <folder>/server.
    public static void Start(string dataFolder)
    {
        // Both the current and the default thread culture are invariant, so numbers in the game,
        // in show's output and in parsed commands use a dot as decimal separator whatever the
        // machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Application.persistentDataPath = Path.GetFullPath(dataFolder);
        Directory.CreateDirectory(Application.persistentDataPath);
        // Stopping first lets Start be called again without leaving the previous save server
        // running.
        Stop();
        EngineHost.Reset();
        server = SaveServerStub.Start(Path.Combine(Application.persistentDataPath, "server"));
        // The server is started before its Url is copied to the data manager's static serverUrl.
        PersistentDataManager.serverUrl = server.Url;
        Scenes.Register();
        // A fixed seed makes the game's Random draws repeat from run to run, so one command script
        // gives the same result each time.
        UnityEngine.Random.InitState(1);
        // Ids from an earlier run are dropped, so numbering restarts at #1.
        ids.Clear();
        Quit = false;
        SceneManager.LoadScene("SceneLoader");
        // The first scene is loaded and run for 2, as a "wait 2" command would, before the first
        // command is read.
        EngineHost.Run(2f);
    }

    public static void Stop()
    {
        if (server != null)
        {
            server.Stop();
            server = null;
        }
    }

    /// <summary>
    /// Splits the line into words and dispatches on the first, case-sensitively; an empty line
    /// returns "". A missing argument makes the List indexer throw ArgumentOutOfRangeException, an
    /// ArgumentException, and a bad number throws FormatException, so both come back as error text.
    /// </summary>
    public static string Execute(string line)
    {
        var a = Split(line);
        if (a.Count == 0)
        {
            return "";
        }
        try
        {
            switch (a[0])
            {
                case "wait":
                    EngineHost.Run(Num(a[1]));
                    return "";
                case "show":
                    return Show();
                case "tap":
                    return Tap(Find(a[1]));
                case "drag":
                    var go = Find(a[1]);
                    // Three words mean the target is another object: "drag #3 #5" moves object 3
                    // to object 5's position. Otherwise two numbers give the world point, as in
                    // "drag #3 1.5 -2"; "drag #3 1.5" fails, since 1.5 is then read as an id.
                    return Drag(go, a.Count == 3 ? (Vector2)Find(a[2]).transform.position : new Vector2(Num(a[2]), Num(a[3])));
                case "swipe":
                    EngineHost.Swipe(Num(a[1]));
                    return "";
                case "call":
                    return Call(a);
                case "pause":
                case "resume":
                    // Both commands share one path, with the flag true only for pause; the frame
                    // after it lets the game handle the change before the next command.
                    EngineHost.ApplicationPause(a[0] == "pause");
                    EngineHost.Frame();
                    return "";
                case "link":
                    // Raises the URL through DynamicLinks, then runs a frame so the game can act
                    // on it.
                    Firebase.DynamicLinks.DynamicLinks.RaiseLink(a[1]);
                    EngineHost.Frame();
                    return "";
                case "quit":
                    EngineHost.ApplicationQuit();
                    EngineHost.Frame();  // lets a save posted on quit reach the save server
                    Quit = true;
                    return "";
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
        {
            // Only these exception types become an error message; any other thrown by a command is
            // not caught here.
            return "error: " + e.Message + "\n" + Usage;
        }
        // Reached only when the first word is no known command.
        return Usage;
    }

    // Texts (non-empty) by object path, open windows, and tappable objects with their ids.
    static string Show()
    {
        // Builds four sections: the main camera's position if there is one, visible texts in
        // hierarchy order, active windows, and the objects that can be tapped or dragged with
        // their ids. Positions print with two decimals, e.g. "#4 Level03 (1.25, -0.50)".
        var sb = new StringBuilder();
        var cam = Camera.main;
        if (cam != null)
        {
            sb.AppendFormat(CultureInfo.InvariantCulture, "-- camera ({0:0.00}, {1:0.00})\n", cam.transform.position.x, cam.transform.position.y);
        }
        sb.Append("-- texts\n");
        // Every transform under every root object, inactive ones included, gets its depth-first
        // index, so the texts below come out in the order the hierarchy lists them.
        var order = new Dictionary<Transform, int>();
        foreach (var root in Resources.FindObjectsOfTypeAll(typeof(GameObject)).Cast<GameObject>().Where(g => g != null && g.transform.parent == null))
        {
            Walk(root.transform, order);
        }
        var texts = Resources.FindObjectsOfTypeAll(typeof(Text)).Cast<Text>()
            .Where(t => t != null && t.enabled && t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text));
        foreach (var t in texts.OrderBy(t => order[t.transform]))
        {
            // Newlines are written as \n so each text stays on one output line.
            sb.Append(PathOf(t.transform)).Append(": ").Append(t.text.Replace("\n", "\\n")).Append('\n');
        }
        sb.Append("-- windows\n");
        foreach (var w in Resources.FindObjectsOfTypeAll(typeof(UIBaseWindow)).Cast<UIBaseWindow>().Where(w => w != null && w.gameObject.activeInHierarchy))
        {
            sb.Append(w.GetType().Name).Append('\n');
        }
        sb.Append("-- objects\n");
        var bounds = new HashSet<Collider2D>();
        var gc = GameController.instance;
        if (gc != null)
        {
            // The world and spawn bounds colliders are left out: they cover whole areas rather
            // than things to tap.
            bounds.UnionWith(gc.worldBounds.Concat(gc.worldBoundsCulture).Concat(gc.worldBoundsWar));
            bounds.UnionWith(new[] { gc.firstEggBounds, gc.spawnBounds, gc.firstEggSpawnBounds });
        }
        var objects = Resources.FindObjectsOfTypeAll(typeof(Collider2D)).Cast<Collider2D>()
            .Where(c => c != null && c.enabled && c.gameObject.activeInHierarchy && !bounds.Contains(c))
            .Select(c => c.gameObject).Distinct().ToList();
        // Objects seen for the first time get the next number; ones shown before keep theirs.
        // Example: a first show numbers three objects #1 to #3; if one is destroyed and two
        // appear, the new ones become #4 and #5.
        foreach (var go in objects.Where(go => !ids.ContainsKey(go)))
        {
            ids[go] = ids.Count + 1;
        }
        // Listed by id, so objects shown earlier keep their place above newer ones.
        foreach (var go in objects.OrderBy(go => ids[go]))
        {
            var p = go.transform.position;
            sb.AppendFormat(CultureInfo.InvariantCulture, "#{0} {1} ({2:0.00}, {3:0.00})\n", ids[go], go.name, p.x, p.y);
        }
        return sb.ToString();
    }

    static void Walk(Transform t, Dictionary<Transform, int> order)
    {
        // order.Count is the next free index because each call adds one entry, so a parent is
        // numbered before its children and siblings in their order.
        order[t] = order.Count;
        for (int i = 0; i < t.childCount; i++)
        {
            Walk(t.GetChild(i), order);
        }
    }

    // Root/Child/...; siblings of one name are told apart by their number among them, [1], [2], ...
    static string PathOf(Transform t)
    {
        if (t.parent == null)
        {
            return t.name;
        }
        // same holds t's siblings with its name, in sibling order, t included. Example: under
        // "List" with children Item, Item, Title, the second Item gives "List/Item[2]" and Title
        // gives "List/Title".
        var same = Enumerable.Range(0, t.parent.childCount).Select(i => t.parent.GetChild(i)).Where(c => c.name == t.name).ToList();
        return PathOf(t.parent) + "/" + t.name + (same.Count > 1 ? "[" + (same.IndexOf(t) + 1) + "]" : "");
    }

    static GameObject Find(string id)
    {
        // Accepts the id with or without "#": "#5" and "5" both give object 5; a non-numeric id
        // throws FormatException.
        int n = int.Parse(id.TrimStart('#'), CultureInfo.InvariantCulture);
        var go = ids.Where(kv => kv.Value == n).Select(kv => kv.Key).FirstOrDefault();
        // Unity's == also reports a destroyed object as null, so an id whose object was destroyed
        // fails here too.
        if (go == null)
        {
            throw new ArgumentException("no object #" + n + " (ids come from show)");
        }
        return go;
    }

    public static string Tap(GameObject go)
    {
        // Press and release each get their own frame; if the press destroys the object, the
        // release is skipped but the second frame still runs.
        EngineHost.MouseDown(go);
        EngineHost.Frame();
        if (go != null)
        {
            EngineHost.MouseUp(go);
        }
        EngineHost.Frame();
        return "";
    }

    // Press, move in steps (past the drag threshold) to the world point, release.
    public static string Drag(GameObject go, Vector2 to)
    {
        // The start point is the object's position before the press.
        Vector2 from = go.transform.position;
        EngineHost.MouseDown(go);
        EngineHost.Frame();
        // Five steps cover 20%, 40%, ... 100% of the way: from (0, 0) to (5, 0) the drags go to x
        // = 1, 2, 3, 4, 5. The loop stops once the object has been destroyed.
        for (int i = 1; i <= 5 && go != null; i++)
        {
            EngineHost.MouseDrag(go, Vector2.Lerp(from, to, i / 5f));
            EngineHost.Frame();
        }
        if (go != null)
        {
            // One more drag at the end point, in its own frame, comes before the release.
            EngineHost.MouseDrag(go, to);
            EngineHost.Frame();
            EngineHost.MouseUp(go);
        }
        EngineHost.Frame();
        return "";
    }

    // A button press: the public method on the N-th component of the type (from 0, inactive included).
    static string Call(List<string> a)
    {
        // Tries each public instance method of that name and calls the first whose arguments all
        // convert. Example: for Buy(int count, bool free = false), "call Shop Buy 3" calls Buy(3,
        // false).
        var target = Target(a[1]);
        var type = target.GetType();
        var args = a.Skip(3).ToArray();
        foreach (var m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == a[2]))
        {
            var ps = m.GetParameters();
            // Skips overloads with fewer parameters than given arguments, or with a parameter past
            // the given ones that has no default.
            if (args.Length > ps.Length || ps.Skip(args.Length).Any(p => !p.HasDefaultValue))
            {
                continue;
            }
            var values = new object[ps.Length];
            bool ok = true;
            for (int i = 0; i < ps.Length && ok; i++)
            {
                if (i < args.Length)
                {
                    ok = TryConvert(args[i], ps[i].ParameterType, out values[i]);
                }
                else
                {
                    values[i] = ps[i].DefaultValue;
                }
            }
            if (!ok)
            {
                // A failed conversion moves on to the next overload rather than failing the
                // command.
                continue;
            }
            object result = null;
            try
            {
                result = m.Invoke(target, values);
            }
            catch (TargetInvocationException e)
            {
                // As Unity does for a button handler: the exception is printed and the game goes on.
                EngineHost.Exceptions.Add(e.InnerException);
                Console.WriteLine(e.InnerException);
            }
            // A frame runs after the call, whether it threw or not, so its effects are in place
            // for the next command.
            EngineHost.Frame();
            // Non-void results print as "-> value"; after a thrown exception result is still null,
            // so the line is just "-> ".
            return m.ReturnType == typeof(void) ? "" : "-> " + result;
        }
        throw new ArgumentException("no public method " + type.Name + "." + a[2] + " taking " + args.Length + " argument(s) like those");
    }

    // TYPE[#N]: the N-th component of that type (from 0) in Resources.FindObjectsOfTypeAll order.
    static Component Target(string spec)
    {
        var parts = spec.Split('#');
        // The type is looked up among Component types in GameController's assembly and in
        // UnityEngine's, ignoring case, with an exact-case match put first. Example: "uiingame#1"
        // is the second UIIngame component found.
        var type = typeof(GameController).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes())
            .Where(t => typeof(Component).IsAssignableFrom(t) && string.Equals(t.Name, parts[0], StringComparison.OrdinalIgnoreCase))
            .OrderBy(t => t.Name == parts[0] ? 0 : 1).FirstOrDefault();
        if (type == null)
        {
            throw new ArgumentException("no component type " + parts[0]);
        }
        // FindObjectsOfTypeAll includes components on inactive objects, so closed windows can be
        // targeted too.
        var all = Resources.FindObjectsOfTypeAll(type).Where(o => o != null).ToList();
        // Without "#N" the index is 0; a "#" followed by a non-number throws FormatException,
        // which Execute reports.
        int n = parts.Length > 1 ? int.Parse(parts[1], CultureInfo.InvariantCulture) : 0;
        if (n < 0 || n >= all.Count)
        {
            throw new ArgumentException(type.Name + "#" + n + " not found (" + all.Count + " of that type)");
        }
        return (Component)all[n];
    }

    static bool TryConvert(string s, Type t, out object value)
    {
        // Returns false instead of throwing, so Call can try the next overload.
        value = null;
        try
        {
            // "#N" for a GameObject or Component parameter means the object with show id N, or its
            // component of that type; an object lacking that component fails the conversion.
            if (s.StartsWith("#") && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)))
            {
                var go = Find(s);
                value = t == typeof(GameObject) ? go : (object)go.GetComponent(t);
                return value != null;
            }
            // Any other word for a Component parameter is a TYPE[#N] spec as in call; it fits only
            // if the component found is of the parameter's type.
            if (typeof(Component).IsAssignableFrom(t) && !s.StartsWith("#"))
            {
                value = Target(s);
                return t.IsInstanceOfType(value);
            }
            if (t == typeof(string))
            {
                value = s;
            }
            else if (t.IsEnum)
            {
                // Enum names match case-insensitively, e.g. "red" for a value named Red.
                value = Enum.Parse(t, s, true);
            }
            else
            {
                // Numbers and booleans parse with invariant culture, so "1.5" is one and a half
                // and "true" a bool; a type it cannot convert to throws InvalidCastException,
                // caught below.
                value = Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
            }
            return true;
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException || e is OverflowException)
        {
            // Find and Target report missing objects as ArgumentException, so those cases also end
            // here as false.
            return false;
        }
    }

    static float Num(string s)
    {
        // A comma decimal such as "1,5" throws FormatException.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // Words split by spaces; "double quotes" keep a text argument with spaces together.
    static List<string> Split(string line)
    {
        var words = new List<string>();
        // Splitting on quotes makes every odd-indexed piece quoted text, kept whole even if empty;
        // the even pieces are split on spaces and tabs. Example: call UITask SetText "a b" 2 gives
        // call, UITask, SetText, a b, 2. Text after an unmatched quote counts as quoted.
        var parts = (line ?? "").Split('"');
        for (int i = 0; i < parts.Length; i++)
        {
            if (i % 2 == 1)
            {
                words.Add(parts[i]);
            }
            else
            {
                words.AddRange(parts[i].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
            }
        }
        return words;
    }
}
