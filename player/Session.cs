using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Lanretor.UI;

/// <summary>
/// One run of the game: sets the engine stand-in up, builds the first scene, and carries out the input actions
/// (wait, press, tap, drag, key, pause, resume, look, quit).
/// </summary>
public class Session
{
    public bool HasQuit { get; private set; }
    readonly TextWriter output;

    public Session(TextWriter output, string saveFolder = null)
    {
        this.output = output;
        if (saveFolder != null) Application.persistentDataPath = saveFolder;
    }

    public void Boot()
    {
        EngineHost.Reset();
        EngineHost.Log = output;
        EngineHost.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        EngineHost.SceneBuilder = Scenes.Build;
        EngineHost.PrefabProvider = Prefabs.Provide;
        EngineHost.QuitHandler = () => { HasQuit = true; };
        Directory.CreateDirectory(Application.persistentDataPath);
        EngineHost.LoadFirstScene("Splash");
    }

    public void Do(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        switch (words[0]) {
            case "wait": EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "press":
                // A button's onClick calls a method with no argument or one.
                if (words.Length > 3) output.WriteLine("? press takes no argument or one: " + line);
                else Press(words[1], words.Length > 2 ? words[2] : null);
                break;
            case "tap": Tap(words[1]); break;
            case "drag": Drag(words[1], words[2]); break;
            case "key":
                EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                EngineHost.Step();
                EngineHost.Step();
                break;
            case "pause": EngineHost.ApplicationPause(true); EngineHost.Step(); break;
            case "resume": EngineHost.ApplicationPause(false); EngineHost.Step(); break;
            case "look": Look(); break;
            case "quit": EngineHost.ApplicationQuit(); HasQuit = true; break;
            default: output.WriteLine("? unknown action: " + line); break;
        }
    }

    /// <summary>What a button wired in the editor does: calls that public method on the active component of that type.</summary>
    void Press(string target, string arg)
    {
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), method = target.Substring(dot + 1);
        string[] args = arg == null ? new string[0] : new[] { arg };
        Component component = EngineHost.SceneObjects.Where(go => go.activeInHierarchy)
            .SelectMany(go => go.GetComponents<Component>())
            .LastOrDefault(c => c.GetType().Name == typeName || c.GetType().FullName == typeName);
        if (component == null) { output.WriteLine("? no active " + typeName); return; }
        MethodInfo m = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(mi => mi.Name == method && mi.GetParameters().Length == args.Length);
        if (m == null) { output.WriteLine("? no method " + target); return; }
        ParameterInfo[] parameters = m.GetParameters();
        object[] values = args.Select((a, i) => ArgumentValue(a, parameters[i].ParameterType)).ToArray();
        try {
            m.Invoke(component, values);
        } catch (TargetInvocationException e) {
            output.WriteLine("Exception: " + e.InnerException);
        }
        EngineHost.Step();
    }

    static object ArgumentValue(string arg, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, arg);
        if (type == typeof(string)) return arg;
        return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    /// <summary>The last active object of that name; NAME#N the Nth (from 1), in the order that look lists them.</summary>
    GameObject Find(string name)
    {
        int hash = name.LastIndexOf('#'), n = 0;
        if (hash <= 0 || !int.TryParse(name.Substring(hash + 1), out n)) hash = name.Length;
        GameObject[] found = EngineHost.SceneObjects.Where(o => o.activeInHierarchy && o.name == name.Substring(0, hash)).ToArray();
        GameObject go = n == 0 ? found.LastOrDefault() : n > 0 && n <= found.Length ? found[n - 1] : null;
        if (go == null) output.WriteLine("? no active object " + name);
        return go;
    }

    /// <summary>A UI object: no 2D collider, and it or a parent takes the event system's pointer calls.</summary>
    static bool IsUI(GameObject go)
    {
        return go.GetComponent<Collider2D>() == null && go.GetComponentInParent<UnityEngine.EventSystems.IEventSystemHandler>() != null;
    }

    /// <summary>A UI object's position is its screen point (an overlay canvas); a scene object's is seen through the camera.</summary>
    static Vector3 ScreenPoint(GameObject go)
    {
        Camera cam = Camera.main;
        return cam != null && !IsUI(go) ? cam.WorldToScreenPoint(go.transform.position) : go.transform.position;
    }

    /// <summary>Mouse down and up on the object (on a UI object: the event system's pointer down, up and click).</summary>
    void Tap(string name)
    {
        GameObject go = Find(name);
        if (go == null) return;
        Vector3 point = ScreenPoint(go);
        EngineHost.SetPointerTarget(IsUI(go) ? go : null);
        EngineHost.SetMousePosition(point);
        EngineHost.SetMouseButton(true);
        EngineHost.Step();
        EngineHost.SetMouseButton(false);
        EngineHost.Step();
        EngineHost.SetPointerTarget(null);
        EngineHost.Step();
    }

    /// <summary>Mouse down on FROM, moved to TO's position over a few frames, released there (from a UI object: the event
    /// system's drag handlers).</summary>
    void Drag(string from, string to)
    {
        GameObject source = Find(from), target = Find(to);
        if (source == null || target == null) return;
        Vector3 start = ScreenPoint(source), end = ScreenPoint(target);
        EngineHost.SetPointerTarget(IsUI(source) ? source : null);
        EngineHost.SetMousePosition(start);
        EngineHost.SetMouseButton(true);
        EngineHost.Step();
        const int steps = 6;
        for (int i = 1; i <= steps; i++) {
            EngineHost.SetMousePosition(Vector3.Lerp(start, end, i / (float)steps));
            EngineHost.Step();
        }
        EngineHost.Step();
        EngineHost.SetMouseButton(false);
        EngineHost.Step();
        EngineHost.SetPointerTarget(null);
        EngineHost.Step();
    }

    /// <summary>Prints the frame stack, the text of each active Text and the value of each active Slider and filled Image.</summary>
    void Look()
    {
        output.WriteLine("== scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        PPFrameManager manager = PPFrameManager.Instance;
        if (manager != null) {
            List<string> frames = new List<string>();
            for (int i = 0; i < manager.FrameCount(); i++) {
                Frame frame = manager.FrameFromTop(i);
                if (frame != null) frames.Add(frame.GetType().Name + (string.IsNullOrEmpty(frame.Identifier) ? "" : " (" + frame.Identifier + ")"));
            }
            output.WriteLine("frames (top first): " + (frames.Count == 0 ? "none" : string.Join(", ", frames)));
        }
        foreach (GameObject go in EngineHost.SceneObjects) {
            if (!go.activeInHierarchy || InHiddenFrame(go)) continue;
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) output.WriteLine("  " + go.name + ": " + text.text.Replace("\n", " / "));
            Slider slider = go.GetComponent<Slider>();
            if (slider != null && slider.enabled) output.WriteLine("  " + go.name + ": " + slider.value.ToString(CultureInfo.InvariantCulture));
            Image fill = go.GetComponent<Image>();
            if (fill != null && fill.enabled && fill.type == Image.Type.Filled) output.WriteLine("  " + go.name + ": " + fill.fillAmount.ToString(CultureInfo.InvariantCulture));
        }
        output.WriteLine("==");
    }

    static bool InHiddenFrame(GameObject go)
    {
        Frame frame = go.GetComponentInParent<Frame>();
        return frame != null && !frame.IsShown;
    }
}
