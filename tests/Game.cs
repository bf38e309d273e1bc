using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes in this process, as the example does, through its own input steps.</summary>
static class Game
{
    // The frame loop blocks the test's pool thread while the scripts' awaited delays need others.
    static Game() => System.Threading.ThreadPool.SetMinThreads(8, 8);

    /// <summary>A new launch: the scripts' statics as a fresh start has them, preferences in a new file.</summary>
    public static void Launch(string prefs = "")
    {
        foreach (var type in new[] { typeof(PlayerControl), typeof(ResourseManager), typeof(GameManager), typeof(MenuUIManager) })
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => f.FieldType.IsValueType))
                field.SetValue(null, Activator.CreateInstance(field.FieldType));
        Time.timeScale = 1;
        PlayerPrefs.path = Path.GetTempFileName();
        File.WriteAllText(PlayerPrefs.path, prefs);
        Program.Launch();
    }

    /// <summary>Launches, then loads a level through the SceneManager.</summary>
    public static void Level(int scene = 1)
    {
        Launch();
        SceneManager.LoadScene(scene);
        Step("2");
    }

    public static string Step(string line) => Program.Step(line);
    public static GameObject Find(string name) => Program.Find(name).First();
    public static T Get<T>(string name) => Find(name).GetComponent<T>();
    public static Vector3 At(string name) => Find(name).transform.position;
    public static Vector2 Velocity => Get<Rigidbody2D>("Player").velocity;
    public static string Animation(string name) => Get<Animator>(name).state;
    public static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;
    public static int SceneIndex => SceneManager.GetActiveScene().buildIndex;

    /// <summary>Reads or sets a script's private field, static when the target is a type.</summary>
    public static object Field(object target, string name, object value = null)
    {
        var type = target as Type ?? target.GetType();
        var field = type.GetField(name, BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic);
        if (value != null) field.SetValue(target is Type ? null : target, value);
        return field.GetValue(target is Type ? null : target);
    }
}
