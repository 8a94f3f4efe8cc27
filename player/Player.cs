using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game from one-line text commands. Each Run returns an optional "! " refusal line,
/// then the new log entries and any state values that changed.
/// </summary>
public class Player
{
    readonly Dictionary<string, string> _shown = new Dictionary<string, string>();
    int _logged;

    public Player(string scene = "Menu")
    {
        Scenes.Register();
        Engine.Begin(scene);
    }

    public string Run(string line)
    {
        // Repeated spaces are dropped, so a blank or all-space line is a no-op and returns an
        // empty string.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string refused = null;
        try
        {
            switch (words[0])
            {
                case "wait":
                    Engine.Run(Number(words[1]));
                    break;
                case "key":
                    // A plain key press is a zero-second hold: pressed for one frame, then
                    // released.
                    Hold(Key(words[1]), 0);
                    break;
                case "hold":
                    Hold(Key(words[1]), Number(words[2]));
                    break;
                case "mouse":
                    Engine.MoveMouse(Number(words[1]), Number(words[2]));
                    Engine.Frame();
                    break;
                default:
                    // Any other first word is taken as a public method name on an active script.
                    // The second word, if present, becomes its first argument.
                    refused = Handle(words[0], words.Length > 1 ? words[1] : null);
                    Engine.Frame();
                    break;
            }
        }
        catch (Exception e)
        {
            // A failure becomes a refusal line rather than an exception. A missing word throws an
            // IndexOutOfRangeException, and a bad number throws a FormatException.
            refused = $"{words[0]}: {e.Message}";
        }
        return (refused != null ? "! " + refused + "\n" : "") + Report();
    }

    public string Report()
    {
        var text = new StringBuilder();
        while (_logged < Engine.Log.Count)
        {
            var entry = Engine.Log[_logged];
            // Consecutive identical entries print once with a count, so five equal lines become
            // "text x5".
            int repeats = Engine.Log.Skip(_logged).TakeWhile(e => e.Text == entry.Text).Count();
            text.AppendLine($"{entry.Time,8:0.00}  {entry.Text}" + (repeats > 1 ? $" x{repeats}" : ""));
            _logged += repeats;
        }
        foreach (var (key, value) in State())
        {
            // A value prints only when it differs from the last one shown. A key never shown is
            // skipped while its value is empty.
            if (_shown.TryGetValue(key, out var old) ? old == value : value == "") continue;
            _shown[key] = value;
            text.AppendLine($"          {key}: {value}");
        }
        return text.ToString();
    }

    static void Hold(KeyCode key, double seconds)
    {
        Engine.Press(key);
        Engine.Frame();
        // The press frame already took one frame, so only the rest is run. With FramesPerSecond at
        // 60, "hold S 2" runs one frame plus 2 - 1/60 s.
        Engine.Run(seconds - 1.0 / Engine.FramesPerSecond);
        Engine.Release(key);
    }

    static string Handle(string handler, string argument)
    {
        var blocker = GameObject.Find("clickBlocker");
        foreach (var script in Engine.Components.OfType<MonoBehaviour>().Where(s => s.gameObject.activeInHierarchy).ToList())
        {
            // DeclaredOnly matches only methods the script's own class declares, not inherited
            // ones. The first active script that declares the name handles it.
            var method = script.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (method == null) continue;
            // The blocker check comes after a match is found, so an unknown name still reports
            // that nothing takes it.
            if (handler != "ClickLower" && blocker != null && blocker.activeInHierarchy) return handler + ": the dialogue is up, only ClickLower takes clicks";
            // Only the first parameter receives the argument; the rest take their defaults. A
            // GameObject parameter is looked up by name, and any other type is converted with the
            // invariant culture.
            var arguments = method.GetParameters().Select((p, i) => i > 0 || argument == null ? p.DefaultValue
                : p.ParameterType == typeof(GameObject) ? GameObject.Find(argument) : Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture));
            // Without DoNotWrapExceptions, the refusal would carry the TargetInvocationException
            // message instead of the handler's own message.
            method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments.ToArray(), null);
            // Hover enter, exit and mouse-over handlers are not followed by a click.
            if (!handler.StartsWith("OnEnter") && !handler.StartsWith("OnExit") && !handler.StartsWith("MouseOver")) Engine.Click();
            return null;
        }
        return "nothing in the scene takes " + handler;
    }

    static IEnumerable<(string, string)> State()
    {
        foreach (var text in Engine.Components.OfType<Text>()) yield return (text.name, text.text ?? "");
        var audio = Engine.Components.OfType<AudioManager>().FirstOrDefault();
        foreach (var parameter in new[] { "RainVol", "RainLowPass" })
        {
            if (audio != null && audio.Mixer1.GetFloat(parameter, out var value)) yield return (parameter, value.ToString(CultureInfo.InvariantCulture));
        }
        var screen = Engine.Components.OfType<PostFXScript>().FirstOrDefault();
        if (screen != null)
        {
            yield return ("glitch", FormattableString.Invariant($"every {screen.GlitchInterval:0.000} s, intensity {screen.GlitchIntensity:0.0}, squares {screen.SquareSize:0.0}, colour split {screen.mat.GetFloat("_RedX"):0.000}"));
            yield return ("jitter", FormattableString.Invariant($"{screen.mat.GetFloat("_IntensityX"):0.00}, {screen.mat.GetFloat("_IntensityY"):0.00}"));
        }
        var mouse = Engine.Components.OfType<FollowMouse>().FirstOrDefault();
        if (mouse != null) yield return ("cursor", mouse.transform.position.ToString());
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// IsDefined with a string accepts only exact member names, so "5" is refused even though
    /// Enum.Parse would accept a number.
    /// </summary>
    static KeyCode Key(string word) => Enum.IsDefined(typeof(KeyCode), word) ? Enum.Parse<KeyCode>(word) : throw new ArgumentException("no key " + word);
}
