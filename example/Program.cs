using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine player's part. Loads a scene, then reads a player's commands, one a
/// line, runs the frames and prints what happens, each line after the game time.
/// </summary>
public static class Game
{
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "StageSelectScene");
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;) Command(line);
    }

    public static void Start(string scene)
    {
        Engine.Reset();
        Prefabs.Build();
        Scenes.Register();
        FaceModel.faces.Clear();
        SceneManager.sceneLoaded += (next, mode) => Engine.Print("scene " + next.name);
        Engine.Load(scene);
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "face":
                    FaceModel.faces.Clear();
                    FaceModel.faces.Add(new Face { x = float.Parse(words[1]), y = float.Parse(words[2]), width = float.Parse(words[3]),
                                                   angle = words.Length > 4 ? float.Parse(words[4]) : 0 });
                    break;
                case "noface":
                    FaceModel.faces.Clear();
                    break;
                case "wait":
                    for (int i = (int)Math.Round(float.Parse(words[1]) * 30); i > 0 && !Engine.quit; i--) Engine.Frame(1f / 30);
                    break;
                case "click":
                    Act(words[1], go =>
                    {
                        if (go.GetComponent<Button>() is Button button) button.onClick.Invoke();
                        else if (go.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = !toggle.isOn;
                        else Engine.Print("error: " + go.name + " is no button or toggle");
                    });
                    break;
                case "set":
                    float value = float.Parse(words[2]);
                    Act(words[1], go =>
                    {
                        if (go.GetComponent<Slider>() is Slider slider) slider.value = value;
                        else if (go.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown) dropdown.value = (int)value;
                        else Engine.Print("error: " + go.name + " is no slider or dropdown");
                    });
                    break;
                case "show":
                    foreach (GameObject go in Engine.roots.ToList()) Show(go, "");
                    Engine.Print("volume " + AudioListener.volume.ToString("F2"));
                    break;
                default:
                    Engine.Print("error: unknown command " + words[0]);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Engine.Print("error: bad command " + line);
        }
    }

    // A click or a new value reaches the scene as input in the next frame.
    static void Act(string name, Action<GameObject> input)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) Engine.Print("error: no active object " + name);
        else Engine.Frame(1f / 30, () => input(go));
    }

    static void Show(GameObject go, string indent)
    {
        if (!go.activeSelf) return;
        Transform t = go.transform;
        Engine.Print(indent + go.name + " " + go.tag + " " + (Vector2)t.position + " " + t.eulerAngles.z.ToString("F1")
                     + " " + (Vector2)t.localScale + Part(go));
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i).gameObject, indent + "  ");
    }

    static string Part(GameObject go)
    {
        if (go.GetComponent<Text>() is Text text) return " \"" + text.text?.Replace("\n", "\\n") + "\"";
        if (go.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI tmp) return " \"" + tmp.text?.Replace("\n", "\\n") + "\"";
        if (go.GetComponent<Toggle>() is Toggle toggle) return " " + toggle.isOn;
        if (go.GetComponent<Slider>() is Slider slider) return " " + slider.value.ToString("F2");
        if (go.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown) return " " + dropdown.value;
        if (go.GetComponent<RawImage>() is RawImage image)
            return image.texture == null ? " texture none" : " texture " + image.texture.width + "x" + image.texture.height;
        return "";
    }
}
