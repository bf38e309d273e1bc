using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: loads the menu, then runs one step for each line typed on standard input and
/// prints what the game then shows. The preferences are saved to PlayerPrefs.txt when it ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Launch();
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
            Console.WriteLine(Step(line));
        PlayerPrefs.Save();
    }

    /// <summary>Loads the first scene of the build and runs its first frame (Start), before any input.</summary>
    public static void Launch()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>
    /// One step: left / right hold the axis, a KeyCode name is pressed in the first frame, mouse1 presses the
    /// right button, a number N makes the step N frames long; click NAME, slide NAME V, at X Y, show NAME.
    /// </summary>
    public static string Step(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var shown = new List<string>();
        int frames = 1;
        for (int i = 0; i < words.Length; i++)
        {
            string word = words[i];
            if (word == "left" || word == "right") Input.horizontal = word == "left" ? -1 : 1;
            else if (word == "mouse1") Input.mouse.Add(1);
            else if (word == "click") Find(words[++i]).Select(o => o.GetComponent<Button>()).OrderBy(b => !b.gameObject.activeInHierarchy).FirstOrDefault()?.Click();
            else if (word == "slide") Find(words[++i]).First().GetComponent<Slider>().value = Number(words[++i]);
            else if (word == "at") Find("Player").First().transform.position = new Vector2(Number(words[++i]), Number(words[++i]));
            else if (word == "show") shown.Add(words[++i]);
            else if (int.TryParse(word, out int n)) frames = n;
            else if (Enum.TryParse(word, out KeyCode key)) Input.keys.Add(key);
            else return "unknown word: " + word;
        }
        for (int f = 0; f < frames && !Engine.quit; f++) Engine.Frame();
        Input.horizontal = 0;
        var lines = shown.SelectMany(Find).Select(Show).ToList();
        lines.Add(Status());
        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>The live objects of the scene with that name.</summary>
    public static IEnumerable<GameObject> Find(string name) => Engine.objects.Where(o => o.name == name).ToList();

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static string Status()
    {
        var player = Find("Player").FirstOrDefault();
        var body = player?.GetComponent<Rigidbody2D>();
        return string.Join(" | ", new[]
            {
                "scene " + SceneManager.GetActiveScene().buildIndex,
                "time " + Time.timeScale,
                player ? $"Player {player.transform.position} v {body.velocity} {player.GetComponent<Animator>().state}" : "no Player",
            }
            .Concat(Engine.objects.SelectMany(o => o.GetComponents<Text>()).Select(t => t.gameObject.name + "=" + t.text))
            .Concat(Engine.objects.Where(o => o.name.EndsWith("Panel") && o.activeInHierarchy).Select(o => o.name))
            .Append($"fullScreen {Screen.fullScreen}, cursor {Cursor.lockState}, visible {Cursor.visible}"));
    }

    static string Show(GameObject o)
    {
        var parts = new List<string> { $"{o.name} at {o.transform.position}", o.activeInHierarchy ? "shown" : "hidden" };
        if (o.transform.angle != 0) parts.Add("angle " + o.transform.angle.ToString("0.#"));
        foreach (var c in o.GetComponents<Component>())
            parts.Add(c switch
            {
                Animator a => "animation " + a.state,
                Rigidbody2D r => $"velocity {r.velocity} {r.bodyType}",
                Collider2D col => col.GetType().Name + (col.enabled ? " on" : " off"),
                Renderer r => $"sprite {(r.enabled ? "on" : "off")}, texture offset {r.material.mainTextureOffset}",
                Text t => "text " + t.text,
                Button b => "button " + (b.enabled ? "enabled" : "disabled"),
                Image i => "image " + i.sprite?.name,
                ParticleSystem p => "particles " + (p.isPlaying ? "playing" : "stopped"),
                Slider s => "slider " + s.value,
                AudioSource s => "volume " + s.volume,
                _ => null,
            });
        return string.Join(", ", parts.Where(p => p != null));
    }
}
