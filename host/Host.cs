// The host example: does the engine's part for the game. It registers the scenes and the player prefab
// (Scenes.cs), runs the loop, and turns typed commands into what the engine would deliver.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Host
{
    /// <summary>
    /// Last pointer position handed to the wheel by Steer. "release" sends its up event here so it
    /// lands where the drag ended; before any steer it is (0, 0).
    /// </summary>
    static Vector2 pointer;

    static void Main(string[] args)
    {
        // The prefs file is the word after "--prefs"; if the flag is the last argument or absent,
        // null is passed. Example: { "--prefs", "p.txt" } gives p = 0, 1 < 2, so "p.txt".
        int p = Array.IndexOf(args, "--prefs");
        Boot(p >= 0 && p + 1 < args.Length ? args[p + 1] : null);
        string line;
        // Stops at end of input, where ReadLine returns null, or when Command returns false for
        // "quit"; the body is empty on purpose.
        while ((line = Console.ReadLine()) != null && Command(line))
        {
        }
        // Reached on both quit and end of input, so prefs changed by commands are saved either
        // way.
        PlayerPrefs.Save();
    }

    public static void Boot(string prefsFile)
    {
        Engine.PrefsFile = prefsFile;
        // Reset comes before the registrations, and Menu loads only after its builder is
        // registered; Level1 and Player1 are registered now so later "load" commands and spawns
        // can find them.
        Engine.Reset();
        Engine.RegisterScene("Menu", Scenes.Menu);
        Engine.RegisterScene("Level1", Scenes.Level1);
        Engine.RegisterPrefab("Player1", Scenes.Player1);
        Engine.LoadScene("Menu");
    }

    /// <summary>
    /// Runs one command; false on quit. Names with spaces are written in double quotes.
    /// </summary>
    public static bool Command(string line)
    {
        // Each token is either a double-quoted run, stored without its quotes, or a run of
        // non-space characters. Example: send "Steering Wheel" Ping 3 gives ["send", "Steering
        // Wheel", "Ping", "3"].
        List<string> a = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
        try
        {
            // A blank line yields no tokens and falls into the empty case, printing nothing.
            switch (a.Count == 0 ? "" : a[0])
            {
                case "":
                    break;
                case "wait":
                    // Invariant culture, so "0.5" parses the same whatever the machine's locale.
                    Engine.Run(float.Parse(a[1], CultureInfo.InvariantCulture));
                    break;
                case "send":
                    // The optional fourth token is the message argument; without one, null is
                    // sent.
                    Find(a[1]).SendMessage(a[2], a.Count > 3 ? a[3] : null);
                    break;
                case "steer":
                    Steer(float.Parse(a[1], CultureInfo.InvariantCulture));
                    break;
                case "release":
                    Wheel().OnPointerUp(new PointerEventData { position = pointer });
                    break;
                case "enter":
                    // By(a) gives the object named by the third token, or else the player's boat,
                    // which then enters the object named by the second token.
                    Contact(Engine.Enter(By(a), Find(a[1])));
                    break;
                case "exit":
                    Engine.Exit(By(a), Find(a[1]));
                    break;
                case "hit":
                    Contact(Engine.Hit(By(a), Find(a[1])));
                    break;
                case "show":
                    // "gui" is checked first, so an object named gui can't be shown with this
                    // command.
                    if (a[1] == "gui")
                    {
                        Engine.Labels.ForEach(Console.WriteLine);
                    }
                    else
                    {
                        Show(Find(a[1]));
                    }
                    break;
                case "prefs":
                    foreach (KeyValuePair<string, object> pref in PlayerPrefs.All)
                    {
                        Console.WriteLine(pref.Key + " = " + pref.Value);
                    }
                    break;
                case "load":
                    Engine.LoadScene(a[1]);
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("error: unknown command " + a[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            // Indexing past the tokens throws ArgumentOutOfRangeException, reported as a missing
            // argument. Any other failure prints its message, and the loop goes on because true is
            // still returned.
            Console.WriteLine("error: " + (e is ArgumentOutOfRangeException ? "missing argument" : e.Message));
        }
        return true;
    }

    /// <summary>
    /// Turns a missing object into an exception, which Command catches and prints.
    /// </summary>
    static GameObject Find(string name) => Engine.Find(name) ?? throw new Exception("no object " + name);

    // The named object, or the player's spawned boat.
    static GameObject By(List<string> a) => a.Count > 2 ? Find(a[2])
        : Engine.Objects.FirstOrDefault(o => o.GetComponent<BoatController>() is BoatController b && b.isPlayer) ?? throw new Exception("no player boat");

    static void Contact(bool made)
    {
        // A failed contact is only reported; the command still counts as done.
        if (!made)
        {
            Console.WriteLine("error: no contact (an object is inactive or its collider is off)");
        }
    }

    static SteeringWheel Wheel() => Find("SteeringWheel").GetComponent<SteeringWheel>();

    // Presses the wheel 100 px above its centre and drags round it, clockwise for positive degrees.
    static void Steer(float degrees)
    {
        SteeringWheel wheel = Wheel();
        // Only x and y are kept, read as screen pixels. In Level1 the wheel stands at (200, 200,
        // 0), so the centre is (200, 200).
        Vector2 centre = wheel.transform.position;
        // The press starts straight above the centre, which SteeringWheel.PointerAngle reads as 0
        // degrees.
        pointer = centre + new Vector2(0, 100);
        wheel.OnPointerDown(new PointerEventData { position = pointer });
        // The drag is cut into steps of at most 10 degrees, because OnDrag adds Mathf.DeltaAngle,
        // the shortest turn. One jump past 180 degrees would be read as a turn the other way.
        // Example: 25 gives ceil(2.5) = 3 steps, at 8.33, 16.67 and 25. Zero still makes one step.
        int steps = Math.Max(1, (int)Math.Ceiling(Math.Abs(degrees) / 10));
        for (int i = 1; i <= steps; i++)
        {
            float r = degrees * i / steps * Mathf.Deg2Rad;
            // Sine on x and cosine on y puts 0 at the top and turns clockwise. Example: 90 degrees
            // puts the pointer at (300, 200), right of the centre.
            pointer = centre + new Vector2(100 * Mathf.Sin(r), 100 * Mathf.Cos(r));
            wheel.OnDrag(new PointerEventData { position = pointer });
        }
    }

    static void Show(GameObject go)
    {
        Console.WriteLine(go.name + ": active " + go.activeSelf + ", in hierarchy " + go.activeInHierarchy + ", position " + go.transform.position);
        foreach (Component c in go.GetComponents<Component>())
        {
            Type t = c.GetType();
            var values = new List<string>();
            // Asks for static and non-public fields as well, then filters them below.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Keeps public or [SerializeField] fields not declared by Component or
                // UnityEngine.Object. A static field shows only when the component's own type
                // declares it.
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Shown(f.DeclaringType) && (!f.IsStatic || f.DeclaringType == t))
                {
                    values.Add(f.Name + "=" + Short(f.GetValue(c)));
                }
            }
            foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                // Indexers are skipped because they can't be read without arguments. Transform's
                // position is already on the header line, and rotation, localRotation and forward
                // are left out as well.
                if (Shown(p.DeclaringType) && p.GetIndexParameters().Length == 0 && !(c is Transform && new[] { "position", "rotation", "localRotation", "forward" }.Contains(p.Name)))
                {
                    values.Add(p.Name + "=" + Short(p.GetValue(c)));
                }
            }
            Console.WriteLine("  " + t.Name + ": " + string.Join(", ", values));
        }
    }

    /// <summary>
    /// Hides members declared by Component and UnityEngine.Object themselves, so each line shows
    /// the component's own state.
    /// </summary>
    static bool Shown(Type declaring) => declaring != typeof(Component) && declaring != typeof(UnityEngine.Object);

    static string Short(object v)
    {
        if (v is UnityEngine.Object o)
        {
            // Unity's bool conversion makes a destroyed object print "null"; a live one prints its
            // name, or its type name if the name is null.
            return o ? o.name ?? o.GetType().Name : "null";
        }
        if (v is string s)
        {
            return "\"" + s + "\"";
        }
        // Strings are handled first, since they are enumerable too. A nested collection prints as
        // [..], so only one level is listed.
        if (v is IEnumerable list)
        {
            return "[" + string.Join(", ", list.Cast<object>().Select(x => x is IEnumerable && !(x is string) ? "[..]" : Short(x))) + "]";
        }
        if (v is Enum)
        {
            // A flags value such as "A, B" becomes "A|B", so commas only ever separate the
            // component's values.
            return v.ToString().Replace(", ", "|");
        }
        if (v is IFormattable f)
        {
            // Numbers and vectors use invariant culture, so the output doesn't change with the
            // machine's locale.
            return f.ToString(null, CultureInfo.InvariantCulture);
        }
        // Any other class prints as {..}; a struct prints through its ToString.
        return v == null ? "null" : v.GetType().IsClass ? "{..}" : v.ToString();
    }
}
