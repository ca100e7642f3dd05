using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's typed commands: wait, tap, key, touch, focus, show and quit (the README lists them). Each returns what
/// it prints.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Runs one typed line and returns what to print, "" for nothing. Any exception (a missing
    /// argument, a bad number, an unknown type) becomes one "error: " line, so a bad command never
    /// ends the session.
    /// </summary>
    public static string Run(string line)
    {
        // Only spaces separate words, and runs of spaces count as one. A blank line returns "".
        string[] parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
            return "";
        try
        {
            switch (parts[0])
            {
                case "wait":
                    // Without a number it waits one second. InvariantCulture makes "0.5" parse the
                    // same on every system locale.
                    Host.Run(parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 1f);
                    return "";
                case "tap":
                    return Tap(parts[1], parts.Skip(2).ToArray());
                case "key":
                    if (parts.Length < 2 || parts[1] != "escape")
                        return "unknown key";
                    Host.PressKey(KeyCode.Escape);
                    Host.Frame();
                    return "";
                case "touch":
                    // Without both coordinates the touch lands at the origin.
                    Host.Touch(parts.Length > 2 ? new Vector3(Num(parts[1]), Num(parts[2]), 0) : Vector3.zero);
                    Host.Frame();
                    return "";
                case "focus":
                    if (parts.Length < 2 || (parts[1] != "off" && parts[1] != "on"))
                        return "focus off or focus on";
                    Focus(parts[1] == "on");
                    return "";
                case "show":
                    return Show(parts.Length > 1 ? parts[1] : null);
                case "quit":
                    Host.Quitting();
                    return "";
            }
            return "unknown command: " + parts[0];
        }
        catch (Exception e)
        {
            // Handlers are called through MethodInfo.Invoke, which wraps their exceptions, so the
            // inner message is the handler's own.
            return "error: " + (e.InnerException ?? e).Message;
        }
    }

    private static float Num(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// What the engine sends when the app goes to the background (focus lost, then paused) or comes back (unpaused,
    /// then focus gained).
    /// </summary>
    private static void Focus(bool on)
    {
        if (!on)
            Host.Focus(false);
        Host.Pause(!on);
        if (on)
            Host.Focus(true);
    }

    /// <summary>
    /// "Type#n": the n-th live instance of that type (the active ones first, in creation order).
    /// </summary>
    public static Component Find(string name)
    {
        // With no '#' the index is 0, so "Type" means "Type#0". A non-number after '#' throws.
        int n = 0;
        int hash = name.IndexOf('#');
        if (hash >= 0)
        {
            n = int.Parse(name.Substring(hash + 1));
            name = name.Substring(0, hash);
        }
        Type type = FindType(name);
        if (type == null)
            throw new ArgumentException("no type " + name);
        List<Component> all = Host.AllObjects().OfType<Component>().Where(c => type.IsInstanceOfType(c)).ToList();
        // Inactive ones count only after every active one. For example, with 2 active and 1
        // inactive, "#2" is the inactive one.
        List<Component> ordered = all.Where(c => c.gameObject.activeInHierarchy).Concat(all.Where(c => !c.gameObject.activeInHierarchy)).ToList();
        if (n >= ordered.Count)
            throw new ArgumentException("no live " + name + (hash >= 0 ? "#" + n : ""));
        return ordered[n];
    }

    private static Type FindType(string name)
    {
        // The first assembly with a match wins. A full name picks one type exactly, while a simple
        // name shared by several types gives whichever GetTypes lists first.
        foreach (Assembly a in new[] { typeof(GameHost).Assembly, typeof(PlayerData).Assembly, typeof(Host).Assembly })
        {
            Type t = a.GetTypes().FirstOrDefault(x => x.Name == name || x.FullName == name);
            if (t != null)
                return t;
        }
        return null;
    }

    private static string Tap(string target, string[] args)
    {
        // The method name follows the last dot, so "Menu#1.Click" taps Click on Menu#1. A target
        // without a dot throws, because Substring(0, -1) is out of range.
        int dot = target.LastIndexOf('.');
        Component c = Find(target.Substring(0, dot));
        string methodName = target.Substring(dot + 1);
        // Overloads are told apart only by argument count.
        MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
        if (m == null)
            return "no handler " + target + " taking " + args.Length + " argument(s)";
        ParameterInfo[] ps = m.GetParameters();
        object[] values = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
            values[i] = Parse(args[i], ps[i].ParameterType);
        object result = m.Invoke(c, values);
        return result == null ? "" : result.ToString();
    }

    private static object Parse(string s, Type t)
    {
        // Component and GameObject arguments use the same "Type#n" lookup as the target.
        if (typeof(Component).IsAssignableFrom(t))
            return Find(s);
        if (t == typeof(GameObject))
            return Find(s).gameObject;
        if (t.IsEnum)
            return Enum.Parse(t, s);
        // Arguments are split on spaces, so "_" stands for a space ("Hello_World" gives "Hello
        // World") and a pair of quote marks gives the empty string.
        if (t == typeof(string))
            return s == "\"\"" ? "" : s.Replace('_', ' ');
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The texts of the active Text components under a component, or in the whole scene, with their paths.
    /// </summary>
    private static string Show(string under)
    {
        // With a name given, only that component's subtree is searched, and inactive children are
        // skipped.
        IEnumerable<Text> texts = under == null
            ? Host.AllObjects().OfType<Text>()
            : Find(under).GetComponentsInChildren<Text>();
        StringBuilder sb = new StringBuilder();
        foreach (Text t in texts)
        {
            if (!t.gameObject.activeInHierarchy || !t.enabled || string.IsNullOrEmpty(t.text) || Hidden(t.transform))
                continue;
            // Line breaks become " | " so each text stays on one output line.
            sb.Append(Path(t.transform)).Append(": ").Append(t.text.Replace("\n", " | ")).Append('\n');
        }
        return sb.ToString().TrimEnd('\n');
    }

    /// <summary>
    /// Hidden screens turn their Canvas off and hidden dialogs sit at scale zero: neither is on screen.
    /// </summary>
    private static bool Hidden(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            if (t.localScale == Vector3.zero || (canvas != null && !canvas.enabled))
                return true;
        }
        return false;
    }

    private static string Path(Transform t)
    {
        string path = t.name;
        for (Transform p = t.parent; p != null; p = p.parent)
            path = p.name + "/" + path;
        return path;
    }
}
