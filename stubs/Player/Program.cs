// Stand-in for the Unity player: runs the first scene frame by frame; the screen and the touches are replaced by
// commands on stdin, one a line (frames N, wait S, screen W H, click PATH, type PATH TEXT, key NAME, dump [PATH], quit); a
// path part "name[n]" is the n-th active child of that name.
using System;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static int Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        FirstScene.Build();
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            try
            {
                if (!Run(line))
                    break;
            }
            catch (Exception e)
            {
                Console.WriteLine("command failed: " + e.Message);
            }
        }
        return 0;
    }

    /// <summary>One frame, paced so that the network and file reads of other threads come in between.</summary>
    public static void Frame()
    {
        EngineHost.Step();
        Thread.Sleep(3);
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n && !EngineHost.QuitRequested; i++)
            Frame();
    }

    static bool Run(string line)
    {
        string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        string arg = parts.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : "";
        switch (parts[0])
        {
            case "frames":
                Frames(int.Parse(arg));
                break;
            case "wait":
                Frames((int)Math.Ceiling(float.Parse(arg, CultureInfo.InvariantCulture) / EngineHost.FrameTime));
                break;
            case "click":
                Click(Find(arg));
                Frame();
                break;
            case "type":
                Type(Find(parts[1]), parts.Length > 2 ? parts[2] : "");
                Frame();
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                Frame();
                break;
            case "screen":
                Screen.SetResolution(int.Parse(parts[1]), int.Parse(parts[2]), true);
                break;
            case "dump":
                Console.Write(Dump(arg));
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command " + parts[0]);
                break;
        }
        return true;
    }

    /// <summary>The active object at path; a part "name[n]" is the n-th active child of that name (from 0).</summary>
    public static GameObject Find(string path)
    {
        GameObject go = path.Contains("[") ? FindNth(path) : GameObject.Find(path);
        if (go == null)
            throw new ArgumentException("no active object at " + path);
        return go;
    }

    static GameObject FindNth(string path)
    {
        Transform t = null;
        foreach (string part in path.Split('/'))
        {
            int open = part.IndexOf('[');
            string name = open < 0 ? part : part.Substring(0, open);
            int n = open < 0 ? 0 : int.Parse(part.Substring(open + 1, part.Length - open - 2));
            Transform found = null;
            foreach (GameObject go in t == null ? EngineHost.Roots() : Children(t))
                if (go.activeInHierarchy && go.name == name && n-- == 0) { found = go.transform; break; }
            if ((t = found) == null)
                return null;
        }
        return t.gameObject;
    }

    static System.Collections.Generic.IEnumerable<GameObject> Children(Transform t)
    {
        foreach (Transform child in t)
            yield return child.gameObject;
    }

    /// <summary>Pointer down, up and click on the object, each to the first handler on it or above it.</summary>
    public static void Click(GameObject go)
    {
        var data = new PointerEventData(EventSystem.current) { position = go.transform.position };
        // Unlike Unity's input module, which finds the target by raycasting from the pointer's
        // screen position, this sends the pointer events straight to the named object and its
        // parents, so an object covered by another UI element still gets the click.
        GameObject down = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
        data.pointerPress = down ?? go;
        ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerClickHandler);
    }

    /// <summary>Sets an InputField's text (its events fire), or a Slider's value.</summary>
    public static void Type(GameObject go, string text)
    {
        Slider slider = go.GetComponent<Slider>();
        if (slider != null)
        {
            slider.value = float.Parse(text, CultureInfo.InvariantCulture);
            return;
        }
        InputField field = go.GetComponent<InputField>();
        // In Unity, setting an InputField's text from code does not raise onEndEdit, so it is
        // invoked here as if a user had finished typing.
        field.text = text;
        field.onEndEdit.Invoke(field.text);
    }

    /// <summary>The scene's hierarchy, inactive objects marked, with the state of each Text, InputField, Slider, Toggle, Image and AudioSource.</summary>
    public static string Dump(string path = "")
    {
        var sb = new StringBuilder();
        if (string.IsNullOrEmpty(path))
        {
            foreach (GameObject root in EngineHost.Roots())
                Dump(root.transform, 0, sb);
        }
        else
        {
            Dump(Find(path).transform, 0, sb);
        }
        return sb.ToString();
    }

    static string F(float v) { return v.ToString("0.###", CultureInfo.InvariantCulture); }

    static void Dump(Transform t, int depth, StringBuilder sb)
    {
        sb.Append(' ', depth * 2).Append(t.name);
        if (!t.gameObject.activeSelf)
            sb.Append(" (inactive)");
        foreach (Component c in t.GetComponents<Component>())
        {
            if (c is Text text && text.enabled)
                sb.Append(" [Text \"").Append(text.text).Append("\"]");
            else if (c is InputField input)
                sb.Append(" [InputField \"").Append(input.text).Append("\"]");
            else if (c is Slider slider)
                sb.Append(" [Slider ").Append(slider.value.ToString(CultureInfo.InvariantCulture)).Append(']');
            else if (c is Toggle toggle)
                sb.Append(" [Toggle ").Append(toggle.isOn ? "on" : "off").Append(']');
            else if (c is Image image && image.sprite != null)
                sb.Append(" [Image ").Append(image.sprite.name).Append(']');
            else if (c is RawImage raw && raw.texture != null)
                sb.Append(" [RawImage ").Append(raw.texture.name).Append(']');
            else if (c is CanvasScaler scaler)
                sb.Append(" [CanvasScaler ").Append(scaler.screenMatchMode).Append(' ').Append(F(scaler.matchWidthOrHeight)).Append(']');
            else if (c is AudioSource audio)
                sb.Append(" [AudioSource ").Append(audio.clip != null ? audio.clip.name + " " : "").Append("volume ").Append(F(audio.volume))
                    .Append(audio.isPlaying ? " playing" : " stopped").Append(']');
            else if (c is Camera cam)
                sb.Append(" [Camera fov ").Append(F(cam.fieldOfView)).Append(" size ").Append(F(cam.orthographicSize))
                    .Append(cam.targetTexture != null ? " into " + cam.targetTexture.name : "").Append(']');
        }
        sb.AppendLine();
        foreach (Transform child in t)
            Dump(child, depth + 1, sb);
    }
}
