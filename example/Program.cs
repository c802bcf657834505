// The start: does Unity's part for the scripts in src/. It builds the scenes (Scenes.cs), loads
// "menu" and plays the commands read from standard input, one a line, until its end or quit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
    public static void Main() {
        Scenes.Register();
        Engine.Load("menu");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) {
            try {
                Command(line.Trim());
            } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
                Console.WriteLine("bad command: " + line);
            }
        }
    }

    static void Command(string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length == 0 ? "" : words[0]) {
            case "":
                break;
            case "click":
                string name = line.Substring(5).Trim();
                if (!Scenes.Click(name)) Console.WriteLine("no button " + name);
                break;
            case "touch":
                Input.touches = new[] { new Touch { position = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)) } };
                break;
            case "lift":
                Input.touches = new Touch[0];
                break;
            case "mouse":
                Input.mouseButton = words[1] == "down";
                break;
            case "jump":
                ETCInput.SetButton("Button jump", words[1] == "down");
                break;
            case "wait":
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                Console.WriteLine(Engine.sceneName + " t=" + Time.time.ToString("F2", CultureInfo.InvariantCulture));
                foreach (Transform t in Engine.roots.ToArray()) Show(t, "");
                Console.WriteLine("prefs:" + string.Concat(Engine.prefs.Select(p => " " + p.Key + "=" + p.Value)));
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    // NAME (X, Y), then "TEXT" for a Text and =VALUE for a Slider; children indented below.
    static void Show(Transform t, string indent) {
        if (!t.gameObject.activeSelf) return;
        Vector3 p = t.position;
        string line = indent + t.name + " (" + p.x.ToString("F2", CultureInfo.InvariantCulture) + ", " + p.y.ToString("F2", CultureInfo.InvariantCulture) + ")";
        Text text = t.GetComponent<Text>();
        if (text != null) line += " \"" + text.text.Replace("\n", "\\n") + "\"";
        Slider slider = t.GetComponent<Slider>();
        if (slider != null) line += " =" + slider.value.ToString(CultureInfo.InvariantCulture);
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
    }
}
