using System;
using System.IO;
using System.Linq;
using UnityEngine;

// The player's typed input and what the screen shows, in words.
public class Commands
{
    readonly TextWriter output;
    public bool quit;
    public Commands(TextWriter output) { this.output = output; }

    /// <summary>Runs one command; the seconds the loop should run before the next one.</summary>
    public float Run(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return 0;
        try
        {
            switch (w[0])
            {
                case "ls": List(w.Length > 1 ? Find(w[1]).transform : null); break;
                case "show": Show(); break;
                case "call":
                    GameObject target = Find(w[1]);
                    target.SendMessage(w[2], w.Length > 3 ? Arg(string.Join(" ", w.Skip(3))) : null);
                    break;
                case "wait": return float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture);
                case "key": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true), w[2] == "down"); break;
                case "touch":
                    Input.SetTouch(0, new Vector2(float.Parse(w[1]), float.Parse(w[2])), (TouchPhase)Enum.Parse(typeof(TouchPhase), w[3], true));
                    break;
                case "quit": quit = true; break;
                default: output.WriteLine("Unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) { output.WriteLine("Error: " + e.Message); }
        return 0;
    }

    static object Arg(string s)
    {
        if (int.TryParse(s, out int i)) return i;
        if (float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f)) return f;
        return s;
    }

    // By path ("Menu/Store/Buy") or by name; inactive objects too.
    static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        Transform found = Engine.Objects.Select(g => g.transform).FirstOrDefault(t => t.name == parts[0]);
        for (int i = 1; found != null && i < parts.Length; i++)
            found = found.Cast<Transform>().FirstOrDefault(c => c.name == parts[i]);
        if (found == null) throw new ArgumentException("no object " + path);
        return found.gameObject;
    }

    static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

    void List(Transform parent)
    {
        var items = parent == null ? Engine.Objects.Select(g => g.transform).Where(t => t.parent == null) : parent.Cast<Transform>();
        foreach (Transform t in items)
            output.WriteLine((t.gameObject.activeSelf ? "  " : "- ") + Path(t) + " [" + string.Join(", ", t.GetComponents<Component>().Skip(1).Select(c => c.GetType().Name)) + "]" + (t.childCount > 0 ? " +" + t.childCount : ""));
    }

    void Show()
    {
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (t.GetComponents<MonoBehaviour>().Any(m => m.GetType().Name.EndsWith("Menu") || m.GetType().Name.EndsWith("Window")))
                output.WriteLine("[" + Path(t) + "]");
            UILabel label = t.GetComponent<UILabel>();
            if (label != null && label.text != "") output.WriteLine("  " + Path(t) + ": " + label.text);
        }
    }
}
