// The player's hands and eyes: typed commands turned into input, clicks and a text picture of the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// One frame at 60 per second, so frames 60 moves Time.time on by one second.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    public static void Frames(int count)
    {
        // Stops early once the game asks to quit: a quit during the third step of frames 100
        // leaves only three steps run.
        for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.Step(FrameTime);
    }

    /// <summary>
    /// Returns the text to print, which is empty for every command but show. A wrong word count,
    /// number, key, phase or name throws, and Program prints that as an error.
    /// </summary>
    public static string Execute(string line)
    {
        // A null separator splits on any whitespace, so tabs or repeated spaces between words do
        // no harm.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "frames":
                Frames(int.Parse(w[1]));
                return "";
            case "touch":
                // The touch stays set across frames: after each frame an ended or canceled touch
                // is dropped and any other turns stationary.
                Input.SetTouch(int.Parse(w[1]), Phase(w[2]), new Vector2(Number(w[3]), Number(w[4])));
                Frames(1);
                return "";
            case "mouse":
                // After down or drag the button counts as held; after up it is released.
                Input.Mouse(Phase(w[1]), new Vector3(Number(w[2]), Number(w[3]), 0));
                Frames(1);
                return "";
            case "key":
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
                // With no third word the key is down for one frame and up in the next, two frames
                // in all; down or up alone does only that half and steps one frame.
                if (w.Length < 3 || w[2] == "down") Input.KeyDown(key);
                if (w.Length < 3) Frames(1);
                if (w.Length < 3 || w[2] == "up") Input.KeyUp(key);
                Frames(1);
                return "";
            case "click":
                Click(Find(w[1]), w[2], w.Length > 3 ? w[3] : null);
                Frames(1);
                return "";
            case "type":
                // At most three pieces, so the typed text keeps its inner spaces: type Name hello
                // world sets hello world, and type Name alone empties the field.
                string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                InputField input = Find(w[1]).GetComponent<InputField>();
                input.text = parts.Length > 2 ? parts[2] : "";
                if (input.onEndEdit != null) input.onEndEdit();
                Frames(1);
                return "";
            case "toggle":
                Find(w[1]).GetComponent<Toggle>().isOn = w[2] == "on";
                Frames(1);
                return "";
            case "show":
                return Show();
        }
        throw new ArgumentException("unknown command " + w[0]);
    }

    static TouchPhase Phase(string word)
    {
        switch (word)
        {
            case "began": case "down": return TouchPhase.Began;
            case "moved": case "drag": return TouchPhase.Moved;
            case "ended": case "up": return TouchPhase.Ended;
            case "canceled": return TouchPhase.Canceled;
        }
        throw new ArgumentException("unknown phase " + word);
    }

    /// <summary>
    /// Invariant culture, so 1.5 reads as one and a half whatever the machine's locale.
    /// </summary>
    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    // What a Button or EventTrigger wired in the scene does: a public method of the object's game component.
    public static void Click(GameObject go, string method, string arg)
    {
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            // Only the first component with a public method of that name is called, one taking no
            // parameter when no argument is given, or one parameter when an argument is given.
            MethodInfo m = mb.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            object[] args = null;
            if (arg != null)
            {
                Type type = m.GetParameters()[0].ParameterType;
                // An enum argument is parsed by member name, as Ball_02_Blue; other types go
                // through Convert, and text that doesn't convert throws before the call.
                args = new[] { type.IsEnum ? Enum.Parse(type, arg) : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture) };
            }
            // A failure inside the method is recorded in Engine.Errors and printed, and the
            // command still steps its frame.
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Engine.Errors.Add(e.InnerException); Console.Error.WriteLine("Exception: " + e.InnerException); }
            return;
        }
        throw new ArgumentException(go.name + " has no " + method);
    }

    // Names as show prints them: a repeated name gets #index in screen order.
    static List<KeyValuePair<string, GameObject>> Named()
    {
        List<GameObject> live = Engine.LiveObjects().ToList();
        Dictionary<string, int> counts = live.GroupBy(g => g.name).ToDictionary(g => g.Key, g => g.Count());
        Dictionary<string, int> seen = new Dictionary<string, int>();
        List<KeyValuePair<string, GameObject>> named = new List<KeyValuePair<string, GameObject>>();
        foreach (GameObject go in live)
        {
            int index;
            seen.TryGetValue(go.name, out index);
            seen[go.name] = index + 1;
            // Three live objects named Brick become Brick#0, Brick#1 and Brick#2 in screen order,
            // which is each root in turn followed depth first by its active children.
            named.Add(new KeyValuePair<string, GameObject>(counts[go.name] > 1 ? go.name + "#" + index : go.name, go));
        }
        return named;
    }

    /// <summary>
    /// A show name or a plain name is accepted; a plain repeated name gives the first match in
    /// screen order. Inactive objects are tried last, by plain name only.
    /// </summary>
    public static GameObject Find(string name)
    {
        foreach (KeyValuePair<string, GameObject> pair in Named())
            if (pair.Key == name || pair.Value.name == name) return pair.Value;
        GameObject hidden = Engine.AllObjects().FirstOrDefault(g => g.name == name);
        if (hidden == null) throw new ArgumentException("no object " + name);
        return hidden;
    }

    // How many of each AudioSource's sounds show has printed.
    static readonly Dictionary<AudioSource, int> heard = new Dictionary<AudioSource, int>();

    /// <summary>
    /// One line per live object: show name and world x, y to two decimals, then only the parts it
    /// has, with colors printed only when they are not white.
    /// </summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, GameObject> pair in Named())
        {
            GameObject go = pair.Value;
            Vector3 p = go.transform.position;
            sb.Append(pair.Key).AppendFormat(CultureInfo.InvariantCulture, " ({0:0.00}, {1:0.00})", p.x, p.y);
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled) sb.Append(" text=\"").Append(text.text).Append('"');
            Image image = go.GetComponent<Image>();
            if (image != null && image.enabled)
                sb.AppendFormat(CultureInfo.InvariantCulture, " image={0} fill={1:0.00}", image.sprite ? image.sprite.name : "none", image.fillAmount);
            if (image != null && image.enabled && image.color.ToString() != Color.white.ToString()) sb.Append(" color=").Append(image.color);
            LineRenderer line = go.GetComponent<LineRenderer>();
            if (line != null && line.enabled) sb.Append(" line=").Append((Vector2)line.GetPosition(0)).Append('-').Append((Vector2)line.GetPosition(1));
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.enabled && sprite.sprite) sb.Append(" sprite=").Append(sprite.sprite.name);
            if (sprite != null && sprite.enabled && sprite.color.ToString() != Color.white.ToString()) sb.Append(" color=").Append(sprite.color);
            Animator animator = go.GetComponent<Animator>();
            if (animator != null && animator.Parameters().Any()) sb.Append(" animator[").Append(string.Join(", ", animator.Parameters())).Append(']');
            InputField field = go.GetComponent<InputField>();
            if (field != null) sb.Append(" input=\"").Append(field.text).Append('"');
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null) sb.Append(toggle.isOn ? " on" : " off");
            Selectable selectable = go.GetComponent<Selectable>();
            if (selectable != null && !selectable.interactable) sb.Append(" (not interactable)");
            AudioSource audio = go.GetComponent<AudioSource>();
            if (audio != null)
            {
                int shown;
                heard.TryGetValue(audio, out shown);
                // Only sounds played since the last show are printed: with 3 played and 1 shown
                // before, the last two appear and the count becomes 3.
                if (audio.Played.Count > shown) sb.Append(" sounds=").Append(string.Join(",", audio.Played.Skip(shown)));
                heard[audio] = audio.Played.Count;
            }
            ParticleSystem particles = go.GetComponent<ParticleSystem>();
            // Listed while alive, which here means within its duration after the object woke.
            if (particles != null && particles.IsAlive(true))
                sb.Append(" effect color=").Append(particles.main.startColor.color).Append(" rotation=").Append(particles.shape.rotation);
            sb.AppendLine();
        }
        return sb.ToString();
    }
}
