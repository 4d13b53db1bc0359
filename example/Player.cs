// The example host's player: hands the scripts a player's keys and clicks, lets game time pass, and prints the
// screen as text. Input is handled at the start of a frame, as the engine does, and that frame then runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public static class Player
{
    public static void start(string scene)
    {
        EngineHost.loadScene(scene);
        EngineHost.runFrame();
    }

    // One command line: press ACTION [x [y]], release ACTION, click OBJECT METHOD, wait SECONDS or show.
    public static string command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return "";
        }
        float[] values = words.Skip(words[0] == "wait" ? 1 : 2)
            .Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray();
        switch (words[0])
        {
            case "press" when words.Length > 1 && !values.Any(float.IsNaN):
                object value = values.Length > 1 ? new Vector2(values[0], values[1]) : values.Length == 1 ? values[0] : 1f;
                return press(words[1], value);
            case "release" when words.Length > 1:
                return release(words[1]);
            case "click" when words.Length > 2:
                return click(words[1], words[2]);
            case "wait" when values.Length == 1 && !float.IsNaN(values[0]):
                EngineHost.runSeconds(values[0]);
                return "";
            case "show":
                return show();
        }
        return "commands: press ACTION [x [y]], release ACTION, click OBJECT METHOD, wait SECONDS, show";
    }

    public static string press(string action, object value) => send(action,
        new InputAction.CallbackContext(InputActionPhase.Started, value), new InputAction.CallbackContext(InputActionPhase.Performed, value));

    public static string release(string action) => send(action, new InputAction.CallbackContext(InputActionPhase.Canceled, null));

    // The callbacks go, in one frame, to on<ACTION>Event of each behaviour on the object with the PlayerInput, while it is enabled.
    static string send(string action, params InputAction.CallbackContext[] contexts)
    {
        PlayerInput input = EngineHost.sceneObjects().Select(o => o.GetComponent<PlayerInput>()).FirstOrDefault(p => p != null);
        if (input == null || !input.enabled || !input.gameObject.activeInHierarchy)
        {
            return "no player input is enabled";
        }
        string method = "on" + action + "Event";
        if (!input.GetComponents<MonoBehaviour>().Any(b => EngineHost.findMethod(b.GetType(), method) != null))
        {
            return "no handler for " + action;
        }
        foreach (InputAction.CallbackContext context in contexts.TakeWhile(c => input.enabled))
        {
            EngineHost.sendMessage(input.gameObject, method, context);
        }
        frame();
        return "";
    }

    // A button's click: METHOD on the behaviour of the active object of that name that has it.
    public static string click(string objectname, string method)
    {
        MonoBehaviour target = EngineHost.sceneObjects()
            .Where(o => o.name == objectname && o.activeInHierarchy)
            .SelectMany(o => o.GetComponents<MonoBehaviour>())
            .FirstOrDefault(b => EngineHost.findMethod(b.GetType(), method) != null);
        if (target == null)
        {
            return "no active " + objectname + " with " + method;
        }
        EngineHost.sendMessage(target.gameObject, method, null);
        frame();
        return "";
    }

    // The frame after the input; a scene that it loads then runs its first frame too.
    static void frame()
    {
        string scene = EngineHost.scenename;
        EngineHost.runFrame();
        if (EngineHost.scenename != scene)
        {
            EngineHost.runFrame();
        }
    }

    // The screen as text: the scene, the main camera, each active UI text and the names of the active UI images.
    public static string show()
    {
        List<string> lines = new List<string> { "scene: " + EngineHost.scenename };
        Camera camera = Camera.main;
        if (camera != null)
        {
            lines.Add("camera: " + camera.transform.position + " forward " + camera.transform.forward);
        }
        GameObject[] visible = EngineHost.sceneObjects().Where(o => o.activeInHierarchy).ToArray();
        foreach (GameObject o in visible)
        {
            TextMeshProUGUI text = o.GetComponent<TextMeshProUGUI>();
            if (text != null && text.enabled && text.text.Length > 0)
            {
                lines.Add(o.name + ": " + text.text.Replace("\n", " / "));
            }
        }
        IEnumerable<string> images = visible.Where(o => o.GetComponents<Graphic>().Any(g => g.enabled && (g is Image || g is RawImage)))
            .GroupBy(o => o.name).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key);
        lines.Add("images: " + string.Join(", ", images));
        return string.Join("\n", lines);
    }
}
