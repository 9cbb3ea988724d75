// The start: does Unity's part. It builds the scenes, loads scene 0 and runs frames, turning typed commands
// (one a line, from standard input) into time, key presses, touches, UI clicks and animation events.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null) Execute(line);
    }

    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Host.Frame();
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 50) && !Host.Quit; i++) Host.Frame(0.02f);
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static void Execute(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        try
        {
            switch (w[0])
            {
                case "wait": Wait(F(w[1])); break;
                case "key": Input.keysDown.Add(Enum.Parse<KeyCode>(w[1])); break;
                case "axis": Input.axes[string.Join(" ", w[1..^1])] = F(w[^1]); break;
                case "touch": Input.touchList.Add(new Touch { position = new Vector2(F(w[1]), F(w[2])), deltaPosition = new Vector2(F(w[3]), F(w[4])), phase = TouchPhase.Moved }); break;
                case "click": Click(w[1], w[2], w.Skip(3).ToArray()); break;
                case "toggle": Toggle t = Host.Find(w[1]).GetComponent<Toggle>(); t.isOn = !t.isOn; break;
                case "slide": Host.Find(w[1]).GetComponent<Slider>().value = F(w[2]); break;
                case "move": Host.Find(w[1]).transform.position = new Vector3(F(w[2]), F(w[3]), F(w[4])); break;
                case "send": Host.Find(w[1]).SendMessage(w[2]); break;
                case "show": Show(Host.Find(w[1])); break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e) when (e is not TargetInvocationException)
        {
            Console.WriteLine("cannot run '" + line + "': " + e.Message);
        }
    }

    // A UI button: calls the method on the active component of that type, each argument converted to its parameter's
    // type (an object's name for a component, x,y,z for a Vector3).
    static void Click(string type, string method, string[] args)
    {
        Type t = typeof(GameManager).Assembly.GetType(type) ?? typeof(MobileInputGet).Assembly.GetType(type);
        Object target = Object.FindObjectOfType(t);
        MethodInfo m = t.GetMethods().First(x => x.Name == method && x.GetParameters().Length == args.Length);
        object result = m.Invoke(target, m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray());
        if (m.ReturnType != typeof(void)) Console.WriteLine(method + ": " + Text(result));
    }

    static object Convert(string arg, Type type)
    {
        if (typeof(Component).IsAssignableFrom(type)) return Host.Find(arg).GetComponent(type);
        if (type == typeof(Vector3))
        {
            float[] v = arg.Split(',').Select(F).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    static string Text(object v) => v switch
    {
        null => "null",
        Object o => o ? o.name : "null",
        string s => s,
        IDictionary d => "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + ": " + Text(d[k]))) + "}",
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Text)) + "]",
        float f => f.ToString("0.##", CultureInfo.InvariantCulture),
        _ => v.ToString()
    };

    static readonly string[] Shown = { "position", "eulerAngles", "enabled", "isPlaying", "parameters" };

    // Prints each component of the object with its public fields (and a few engine properties).
    static void Show(GameObject g)
    {
        Console.WriteLine(g.name + (g.activeInHierarchy ? " (active)" : " (inactive)"));
        foreach (Component c in g.GetComponents<Component>())
        {
            var fields = c.GetType().GetFields().Where(f => !f.IsStatic && f.DeclaringType != typeof(Component)).Select(f => f.Name + "=" + Text(f.GetValue(c)));
            var props = c.GetType().GetProperties().Where(p => Shown.Contains(p.Name)).Select(p => p.Name + "=" + Text(p.GetValue(c)));
            Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(" ", fields.Concat(props)));
        }
    }
}
