// Host standing in for the Unity player: boots the game's world and plays the typed commands (the tests call it too).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class Driver
{
    public const string StartComponent = "BralaVio.FightCorpse.GameMain";
    public const int FramesPerCommand = 30;
    public const int WWWTimeoutSeconds = 30;

    public bool HasQuit { get; private set; }

    // Fresh world on dataDir (Application.persistentDataPath), PlayerPrefs seeded from settings, the root
    // "Main" with the game's start component, then some frames. Returns what the host has to say (or "").
    public string Start(string dataDir, IDictionary<string, string> settings)
    {
        EngineLoop.Reset(dataDir);
        HasQuit = false;
        if (settings != null && settings.Count > 0)
        {
            foreach (KeyValuePair<string, string> kv in settings)
            {
                PlayerPrefs.SetString(kv.Key, kv.Value);
            }
            PlayerPrefs.Save();
        }
        GameObject main = new GameObject("Main");
        Type start = Type.GetType(StartComponent + ", Assembly-CSharp");
        string said = "";
        if (start == null)
        {
            said = "The game has no start component yet (" + StartComponent + " comes with a later issue); running the empty world.";
        }
        else
        {
            main.AddComponent(start);
        }
        RunFrames(FramesPerCommand);
        return said;
    }

    // One typed command; returns the answer (the screen for show). Frames run after the command.
    public string Do(string line)
    {
        // PATH may be put in double quotes; unquoted, it is the rest of the line (one word before TEXT in type).
        Match m = Regex.Match(line ?? "", @"^\s*(\S*)\s*(.*?)\s*$");
        string cmd = m.Groups[1].Value;
        string rest = m.Groups[2].Value;
        if (cmd.Length == 0)
        {
            return "";
        }
        string arg = rest.Length > 0 ? rest.Trim('"') : null;
        string answer;
        int frames = FramesPerCommand;
        switch (cmd)
        {
            case "click":
                // NGUI delivers OnPress(true), OnPress(false) and then OnClick for a touch on a
                // button, but click sends only OnClick; press and release send the two OnPress
                // halves on their own.
                answer = Act(arg, go => EngineLoop.Send(go, "OnClick"), "clicked");
                break;
            case "press":
                answer = Act(arg, go => EngineLoop.Send(go, "OnPress", true), "pressed");
                break;
            case "release":
                answer = Act(arg, go => EngineLoop.Send(go, "OnPress", false), "released");
                break;
            case "drag":
                Match d = Regex.Match(rest, @"^(.+?)\s+(\S+)\s+(\S+)$");
                if (!d.Success || !float.TryParse(d.Groups[2].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float dx)
                    || !float.TryParse(d.Groups[3].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float dy))
                {
                    return "usage: drag PATH DX DY";
                }
                arg = d.Groups[1].Value.Trim('"');
                // NGUI sends a press and then an OnDrag for each frame the finger moves, but drag
                // sends one OnDrag with the whole delta and no press around it.
                answer = Act(arg, go => EngineLoop.Send(go, "OnDrag", new Vector2(dx, dy)), "dragged");
                break;
            case "type":
                Match t = Regex.Match(rest, "^(\"[^\"]*\"|\\S+)\\s*(.*)$");
                answer = TypeInto(t.Groups[1].Value.Trim('"'), t.Groups[2].Value);
                break;
            case "tap":
                answer = Act(arg, Tap, "tapped");
                break;
            case "show":
                answer = Show(arg);
                break;
            case "wait":
                if (arg == null || !int.TryParse(arg, out frames) || frames < 0)
                {
                    return "usage: wait N";
                }
                answer = "waited " + frames + " frames";
                break;
            case "focus":
                if (arg != "on" && arg != "off")
                {
                    return "usage: focus on|off";
                }
                // A Unity player gets OnApplicationFocus from the engine when its window gains or
                // loses focus; here only this command sends it.
                EngineLoop.SendToAll("OnApplicationFocus", arg == "on");
                answer = "focus " + arg;
                break;
            case "quit":
                EngineLoop.SendToAll("OnApplicationQuit");
                HasQuit = true;
                return "bye";
            default:
                return "commands: click PATH, press PATH, release PATH, drag PATH DX DY, type PATH TEXT, tap NAME, show [PATH], wait N, focus on|off, quit";
        }
        RunFrames(frames);
        return answer;
    }

    // A Unity player's frames take real time: before each frame, a pending WWW is let finish (up to its timeout),
    // so a server's answer is on the screen that follows the command.
    private static void RunFrames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            DateTime until = DateTime.UtcNow.AddSeconds(WWWTimeoutSeconds);
            while (EngineLoop.WaitingForWWW && DateTime.UtcNow < until)
            {
                System.Threading.Thread.Sleep(1);
            }
            EngineLoop.RunFrame();
        }
    }

    private static void Tap(GameObject go)
    {
        EngineLoop.TapTarget = go;
        try
        {
            // The tap point is always (1,1) whatever the object is. The object reaches the
            // handlers through EngineLoop.TapTarget, which is set only for the length of this
            // call.
            FingerGestures.RaiseTap(new Vector2(1f, 1f));
        }
        catch (Exception e)
        {
            // As in the player, a failing handler is logged and the game goes on.
            Debug.LogException(e);
        }
        EngineLoop.TapTarget = null;
    }

    private string Act(string path, Action<GameObject> act, string done)
    {
        GameObject go = Find(path, out string problem);
        if (go == null)
        {
            return problem;
        }
        // NGUI's touch reaches only objects whose collider is on (a locked button turns its collider off).
        Collider collider = go.GetComponent<Collider>();
        if (collider != null && !collider.enabled)
        {
            return PathOf(go) + " takes no touch (its collider is off)";
        }
        act(go);
        return done + " " + PathOf(go);
    }

    private string TypeInto(string path, string text)
    {
        GameObject go = Find(path, out string problem);
        if (go == null)
        {
            return problem;
        }
        UIInput input = go.GetComponent<UIInput>();
        if (input == null)
        {
            return PathOf(go) + " has no UIInput";
        }
        input.value = text;
        return "typed into " + PathOf(go);
    }

    private string Show(string path)
    {
        StringBuilder sb = new StringBuilder();
        if (path == null)
        {
            foreach (GameObject root in EngineLoop.Roots.ToList())
            {
                if (root != null && root.activeInHierarchy)
                {
                    Tree(root.transform, 0, sb, false);
                }
            }
        }
        else
        {
            GameObject go = Find(path, out string problem);
            if (go == null)
            {
                return problem;
            }
            Tree(go.transform, 0, sb, true);
        }
        return sb.Length == 0 ? "(nothing on screen)" : sb.ToString().TrimEnd('\n');
    }

    // Writes t and its active children that show something; false when nothing under t shows anything.
    private static bool Tree(Transform t, int depth, StringBuilder sb, bool always)
    {
        StringBuilder below = new StringBuilder();
        bool any = false;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (c.gameObject.activeInHierarchy)
            {
                any |= Tree(c, depth + 1, below, false);
            }
        }
        string own = Values(t.gameObject);
        if (!always && !any && own.Length == 0)
        {
            return false;
        }
        sb.Append(new string(' ', depth * 2)).Append(t.gameObject.name).Append(own).Append('\n').Append(below);
        return true;
    }

    private static string Values(GameObject go)
    {
        StringBuilder sb = new StringBuilder();
        UILabel label = go.GetComponent<UILabel>();
        if (label != null)
        {
            sb.Append("  label=\"").Append(label.text).Append('"');
        }
        UIInput input = go.GetComponent<UIInput>();
        if (input != null)
        {
            sb.Append("  input=\"").Append(input.value).Append('"');
        }
        UISlider slider = go.GetComponent<UISlider>();
        if (slider != null)
        {
            sb.Append("  slider=").Append(slider.value.ToString(CultureInfo.InvariantCulture));
        }
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null)
        {
            sb.Append("  sprite=").Append(sprite.spriteName);
        }
        return sb.ToString();
    }

    // The one active object whose full path ends with path at a '/' boundary.
    public GameObject Find(string path, out string problem)
    {
        problem = null;
        if (string.IsNullOrEmpty(path))
        {
            problem = "which object? (give a PATH)";
            return null;
        }
        path = path.Trim('/');
        // PATH#N picks the N-th of several objects on that path (list items share their names).
        int pick = 0;
        Match numbered = Regex.Match(path, @"^(.*)#(\d+)$");
        if (numbered.Success)
        {
            path = numbered.Groups[1].Value;
            pick = int.Parse(numbered.Groups[2].Value);
        }
        List<GameObject> found = new List<GameObject>();
        foreach (GameObject root in EngineLoop.Roots.ToList())
        {
            if (root != null && root.activeInHierarchy)
            {
                Collect(root.transform, root.name, path, found);
            }
        }
        if (found.Count == 1 && pick <= 1)
        {
            return found[0];
        }
        if (pick >= 1 && pick <= found.Count)
        {
            return found[pick - 1];
        }
        problem = found.Count == 0 ? "no active object ends with " + path
            : "several objects end with " + path + ":\n" + string.Join("\n", found.Select((g, i) => "  " + PathOf(g) + "#" + (i + 1)));
        return null;
    }

    private static void Collect(Transform t, string full, string path, List<GameObject> found)
    {
        if (full == path || full.EndsWith("/" + path, StringComparison.Ordinal))
        {
            found.Add(t.gameObject);
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (c.gameObject.activeInHierarchy)
            {
                Collect(c, full + "/" + c.gameObject.name, path, found);
            }
        }
    }

    public static string PathOf(GameObject go)
    {
        string p = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            p = t.gameObject.name + "/" + p;
        }
        return p;
    }
}
