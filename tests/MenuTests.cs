/*
 * Checks the main menu, scene 0, mostly in this process through the Game helpers; one test runs
 * the built example as a child process. Counters and unlock progress are written straight into
 * PlayerControl's private statics with Game.Field, and the asserts read the menu after one more
 * step.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class MenuTests
{
    [Fact]
    public void MenuShowsTheLiveCounters()
    {
        Launch();
        PlayerControl.TotalFruits = 7;
        // deaths and completedLevels are private statics, so reflection sets them.
        Field(typeof(PlayerControl), "deaths", 2);
        Field(typeof(PlayerControl), "completedLevels", 1);
        Step("1");
        Assert.Equal(("7", "2", "1"), (Text("TotalFruits"), Text("TotalDeaths"), Text("TotalLevels")));
    }

    [Fact]
    public void LevelButtonsUnlockWithProgressAndLockedOnesIgnoreClicks()
    {
        Launch();
        Assert.True(Get<Button>("Level1").enabled);
        // Button.Click ignores a disabled button, so clicking the locked Level2 leaves scene 0
        // even after thirty steps.
        Step("click Level2 30");
        Assert.Equal(0, SceneIndex);
        Field(typeof(PlayerControl), "completedLevels", 1);
        Step("1");
        // One completed level opens Level2 with its icon, while Level3 stays disabled with the
        // Blocked sprite.
        Assert.Equal((true, "Level2Icon"), (Get<Button>("Level2").enabled, Get<Image>("Level2").sprite.name));
        Assert.Equal((false, "Blocked"), (Get<Button>("Level3").enabled, Get<Image>("Level3").sprite.name));
        Field(typeof(PlayerControl), "completedLevels", 10);
        Step("1");
        // With ten completed, Level11 is open, so buttons unlock up to completed levels plus one.
        Assert.Equal((true, "Level11Icon"), (Get<Button>("Level11").enabled, Get<Image>("Level11").sprite.name));
    }

    [Fact]
    public void StartLevelPlaysTheTransitionThenLoadsHalfASecondLater()
    {
        Launch();
        Step("click Level1 10");
        // Ten steps after the click the transition is playing but the scene is still 0, and
        // twenty-five steps later it is 1.
        Assert.Equal(("Transition", 0), (Animation("Transition"), SceneIndex));
        Step("25");
        Assert.Equal(1, SceneIndex);
        Launch();
        // Play is already at scene 1 after its click step alone.
        Step("click Play");
        Assert.Equal(1, SceneIndex);
    }

    [Fact]
    public void SecretLevelsCost150FruitOnce()
    {
        Launch();
        // 149 is one short of the price of 150.
        ResourseManager.KeepingFruits = PlayerControl.TotalFruits = 149;
        Step("click Secret");
        Assert.True(Find("WarningPanel").activeSelf);
        Step("click Buy");
        // Buying without enough fruit shows the error panel, keeps the secret panel shut and takes
        // nothing.
        Assert.Equal((true, false, 149), (Find("BuyErrorPanel").activeSelf, Find("SecretPanel").activeSelf, ResourseManager.KeepingFruits));
        ResourseManager.KeepingFruits = PlayerControl.TotalFruits = 200;
        Step("1");
        Step("click Buy");
        // With 200, Buy opens the panel and takes 150, leaving 50 both kept and shown.
        Assert.Equal((true, "50", 50), (Find("SecretPanel").activeSelf, Text("TotalFruits"), ResourseManager.KeepingFruits));
        Step("click Back");
        Assert.Equal((false, "TransitionOut"), (Find("SecretPanel").activeSelf, Animation("Transition")));
        Step("click Secret");
        // Once bought, Secret opens the panel again with no second charge.
        Assert.True(Find("SecretPanel").activeSelf);
    }

    [Fact]
    public void ExitSavesAndQuitsAndTheNextLaunchStartsFromTheSave()
    {
        // Both runs share one temporary folder, so the second run reads the PlayerPrefs.txt that
        // the first run wrote on Exit.
        string dir = Directory.CreateTempSubdirectory().FullName, prefs = Path.Combine(dir, "PlayerPrefs.txt");
        File.WriteAllText(prefs, "TotalFruits=200\nTotalDeaths=3\nTotalLevels=1\n");
        string first = Run(dir, "click Secret", "click Buy", "slide VolumeSlider 0.5", "click Exit", "at 1 1");
        // Nothing from the line after Exit shows up in the output.
        Assert.DoesNotContain("at 1", first);
        // Splitting on the marker and subtracting one counts its occurrences, here four.
        Assert.Equal(4, first.Split("scene 0 |").Length - 1);
        var saved = File.ReadAllText(prefs);
        // 200 less the 150 spent leaves 50, and the buy and the slider's 0.5 are stored too.
        foreach (var line in new[] { "TotalFruits=50", "TotalDeaths=3", "TotalLevels=1", "buyIndex=1", "Volume=0.5" })
            Assert.Contains(line, saved);
        // The second run must start from the save: counters restored, Level2 open, Level3 locked,
        // the slider at 0.5 and the secret panel open without paying again.
        string second = Run(dir, "show Level2 show Level3", "show VolumeSlider", "click Secret", "click Level1 30", "Escape", "click Menu 2 show Level3");
        Assert.Contains("TotalFruits=50 | TotalDeaths=3 | TotalLevels=1 | SecretPanel", second);
        Assert.Contains("Level2 at (0, 0), shown, button enabled", second);
        // Three parts means Level3 is reported locked twice, once for each line that shows it.
        Assert.Equal(3, second.Split("Level3 at (0, 0), shown, button disabled").Length);
        Assert.Contains("slider 0.5", second);
        // [^2] is the text before the last " | fullScreen", which must end with the menu loaded
        // and time back at 1 after pausing in a level.
        Assert.EndsWith("scene 0 | time 1 | no Player | TotalFruits=50 | TotalDeaths=3 | TotalLevels=1", second.Split(" | fullScreen")[^2]);
    }

    static string Run(string dir, params string[] lines)
    {
        // example.dll sits beside the test assembly; the working directory is where its relative
        // PlayerPrefs.txt is read and written.
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll"))
        {
            WorkingDirectory = dir, RedirectStandardInput = true, RedirectStandardOutput = true,
        };
        using var example = Process.Start(start);
        example.StandardInput.Write(string.Join("\n", lines) + "\n");
        // Closing input marks the end of the lines, and output is read to the end before waiting
        // so that a full pipe cannot stall the child.
        example.StandardInput.Close();
        string output = example.StandardOutput.ReadToEnd();
        example.WaitForExit();
        return output;
    }

    [Fact]
    public void VolumeFollowsTheSliderAndIsSaved()
    {
        Launch("Volume=0.4");
        // Launch writes "Volume=0.4" as the preferences file, so the slider starts at 0.4.
        Assert.Equal(0.4f, Get<Slider>("VolumeSlider").value);
        Step("slide VolumeSlider 0.3");
        // Sliding sets the Volume object's audio source and the stored preference to the same
        // value.
        Assert.Equal((0.3f, 0.3f), (Get<AudioSource>("Volume").volume, PlayerPrefs.GetFloat("Volume")));
    }
}
