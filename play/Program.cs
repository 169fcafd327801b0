using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for one part of the game: builds its first scene, then runs frames and sends
/// the input typed on standard input, one command a line, until the input ends or the game quits.
/// </summary>
public static class Program
{
    private static readonly Dictionary<string, KeyCode> Keys = new Dictionary<string, KeyCode>
    {
        ["1"] = KeyCode.Alpha1, ["2"] = KeyCode.Alpha2, ["3"] = KeyCode.Alpha3, ["4"] = KeyCode.Alpha4, ["5"] = KeyCode.Alpha5, ["esc"] = KeyCode.Escape,
    };

    private static readonly Dictionary<string, EventTriggerType> Pointers = new Dictionary<string, EventTriggerType>
    {
        ["down"] = EventTriggerType.PointerDown, ["up"] = EventTriggerType.PointerUp, ["hover"] = EventTriggerType.PointerEnter, ["leave"] = EventTriggerType.PointerExit,
    };

    public static int Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string part = args.Length > 0 ? args[0] : "";
        string scene = part == "001" ? Scene001.Register() : part == "002" ? Scene002.Register() : part == "003" ? Scene003.Register() : null;
        if (scene == null)
        {
            Console.WriteLine("usage: dotnet run --project play -- 001|002|003");
            return 2;
        }
        Driver.LoadScene(scene);
        Driver.Step();
        Console.WriteLine($"Part {part}, scene \"{scene}\". Commands: wait S, key K, hold K, release K (K: 1-5, esc), click/down/up/hover/leave NAME, send NAME METHOD, show");
        string line;
        while (!Driver.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0) Run(line.Trim());
        }
        if (Driver.QuitRequested) Console.WriteLine("The game quit.");
        return 0;
    }

    private static void Run(string line)
    {
        string[] words = line.Split(' ', 2);
        string command = words[0], rest = words.Length > 1 ? words[1].Trim() : "";
        if (command == "show") Show();
        else if (command == "wait" && float.TryParse(rest, out float seconds)) Driver.Run(seconds);
        else if ((command == "key" || command == "hold" || command == "release") && Keys.TryGetValue(rest, out KeyCode key))
        {
            if (command != "release") { Driver.Press(key); Driver.Step(); }
            if (command != "hold") { Driver.Release(key); Driver.Step(); }
        }
        else if (command == "click" || Pointers.ContainsKey(command))
        {
            GameObject target = Find(rest);
            if (target == null) return;
            bool sent = command == "click" ? Driver.Click(target) : Driver.Pointer(target, Pointers[command]);
            if (!sent) Console.WriteLine($"{rest} is not active.");
            Driver.Step();
        }
        else if (command == "send" && rest.LastIndexOf(' ') > 0)
        {
            GameObject target = Find(rest.Substring(0, rest.LastIndexOf(' ')));
            if (target == null) return;
            Send(target, rest.Substring(rest.LastIndexOf(' ') + 1));
            Driver.Step();
        }
        else Console.WriteLine($"Unknown command: {line}");
    }

    /// <summary>Calls the named method on each script of the object, as a button wired in the editor would, and prints what it returns.</summary>
    private static void Send(GameObject target, string method)
    {
        foreach (MonoBehaviour script in ScriptsOf(target))
        {
            MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (info == null) continue;
            try
            {
                object result = info.Invoke(script, null);
                if (info.ReturnType != typeof(void)) Console.WriteLine($"{script.GetType().Name}.{method}: {result}");
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("Error: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }

    /// <summary>The scripts on the object itself, not on its children.</summary>
    private static IEnumerable<MonoBehaviour> ScriptsOf(GameObject go)
        => go.GetComponentsInChildren<MonoBehaviour>().Where(s => s.gameObject == go);

    private static GameObject Find(string name)
    {
        GameObject target = Driver.Find(name);
        if (target == null) Console.WriteLine($"No object named {name}.");
        return target;
    }

    /// <summary>Each active object: name, position, and what it shows of text, button, fill, colour, velocity, rotation and scale.</summary>
    private static void Show()
    {
        Console.WriteLine($"time {Time.time:F2} s, time scale {Time.timeScale:F2}, scene \"{SceneManager.GetActiveScene().name}\"");
        foreach (GameObject go in Driver.Objects.Where(o => o.activeInHierarchy))
        {
            var parts = new List<string> { $"{go.name} {go.transform.position}" };
            Vector3 euler = go.transform.rotation.eulerAngles;
            if (euler != Vector3.zero) parts.Add($"rotation {euler}");
            if (go.transform.localScale != Vector3.one) parts.Add($"scale {go.transform.localScale}");
            if (go.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text) parts.Add($"text \"{text.text}\"");
            if (go.GetComponent<Button>() is Button button) parts.Add($"interactable {button.interactable}");
            if (go.GetComponent<Image>() is Image image) parts.Add($"fill {image.fillAmount:F2}" + (image.sprite == null ? "" : $" sprite {image.sprite.name}"));
            if (go.GetComponent<Slider>() is Slider slider) parts.Add($"value {slider.value:F2}");
            if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sprite) parts.Add($"colour {sprite.color}" + (sprite.enabled ? "" : " hidden"));
            if (go.GetComponent<MeshRenderer>() is MeshRenderer mesh && !mesh.enabled) parts.Add("hidden");
            if (go.GetComponent<LineRenderer>() is LineRenderer line && line.enabled) parts.Add($"curve of {line.positionCount} points");
            if (go.GetComponent<Rigidbody2D>() is Rigidbody2D body2D) parts.Add($"velocity {body2D.linearVelocity}");
            if (go.GetComponent<Rigidbody>() is Rigidbody body) parts.Add($"velocity {body.linearVelocity}");
            foreach (MonoBehaviour script in ScriptsOf(go))
                foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    parts.Add($"{field.Name} {field.GetValue(script)}");
            Console.WriteLine(string.Join(", ", parts));
        }
    }
}
