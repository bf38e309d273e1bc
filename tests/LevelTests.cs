/*
 * Checks level behaviour with the Game helpers. Each test launches, loads a level, places the
 * player with "at" steps, gives input lines and numbered steps, and then asserts on positions,
 * parents, component state and the scripts' static counters. Tuples are compared element by
 * element, so one assert can check several values at once.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

public class LevelTests
{
    [Fact]
    public void PlatformsCarryDipAndFall()
    {
        Level();
        Step("at 76 2.76");
        Step("20");
        // Standing on the brown platform makes the player its child, and by now the platform has
        // moved past x 77.
        Assert.Same(Find("BrownPlatform").transform, Find("Player").transform.parent);
        Assert.True(At("BrownPlatform").x > 77);
        // After the run, the platform's x falls over the next steps, so it is heading back the
        // other way.
        Step("right 30");
        float left = At("BrownPlatform").x;
        Step("10");
        Assert.True(At("BrownPlatform").x < left);

        // The invariant format keeps the dot as the decimal point whatever the machine's culture,
        // so the step line reads the same everywhere.
        Step(FormattableString.Invariant($"at {At("GreyPlatform").x} 2.76"));
        var grey = At("GreyPlatform");
        float riding = At("Player").x;
        Step("10");
        Assert.Same(Find("GreyPlatform").transform, Find("Player").transform.parent);
        // Riding means the player moved by the same amount as the platform, to one decimal place.
        Assert.Equal(At("GreyPlatform").x - grey.x, At("Player").x - riding, 1);

        Step("at 102 2.76");
        // Just after the player is put on it, the falling platform still rests at y 1.9.
        Assert.Equal(1.9f, At("FallingPlatform").y, 2);
        Step("70");
        // After the wait it has become a dynamic body with its collider off, and the player is no
        // longer its child.
        Assert.Equal((RigidbodyType2D.Dynamic, false, null), (Get<Rigidbody2D>("FallingPlatform").bodyType, Get<BoxCollider2D>("FallingPlatform").enabled, Find("Player").transform.parent));
        Step("20");
        // With the platform gone, the player ends at y 0.5, the height it settles at after jumps
        // in PlayerTests.
        Assert.Equal(0.5f, At("Player").y, 2);
    }

    [Fact]
    public void TrapsMoveKillAndTakeBackOnlyThisAttemptsFruit()
    {
        Level();
        // Ten fruits count as kept from before, so the apple at x 2 shows 11, and a death must
        // bring the count back to 10.
        ResourseManager.KeepingFruits = 10;
        Step("at 2 0.5");
        Assert.Equal("11", Text("Fruits"));
        // NotEqual on the tuple passes if any one of the three values has changed.
        var moving = (At("Saw"), At("SpikeHead"), Find("Ball").transform.angle);
        Step("10");
        Assert.NotEqual(moving, (At("Saw"), At("SpikeHead"), Find("Ball").transform.angle));
        // Each trap is stood on for one step and must send the player back to x 0, where it
        // starts.
        foreach (var trap in new[] { "Spikes", "Saw", "SpikeHead", "Ball" })
        {
            var at = At(trap);
            Step(FormattableString.Invariant($"at {at.x} {at.y}"));
            Step("1");
            Assert.Equal(0, At("Player").x);
        }
        // Four deaths, and the one fruit from this attempt has been taken back.
        Assert.Equal((4, "10"), (PlayerControl.TotalDeaths, Text("Fruits")));
        // At x 109 no death comes within ten steps, but one does by thirty more.
        Step("at 109 0.5");
        Step("10");
        Assert.Equal(4, PlayerControl.TotalDeaths);
        Step("30");
        Assert.Equal(5, PlayerControl.TotalDeaths);
    }

    [Fact]
    public void FinishingALevelCountsOnceAndLoadsTheNext()
    {
        Level();
        Assert.NotNull(Get<End>("End"));
        Step("at 155 0.5");
        Step("right 30");
        // Reaching the end counts one completed level and loads build index 2.
        Assert.Equal((1, 2), (PlayerControl.TotalLevels, SceneIndex));
        SceneManager.LoadScene(1);
        Step("2");
        // On a replay of the finished level the End object has no End script, and reaching the end
        // again leaves the count at 1.
        Assert.Null(Get<End>("End"));
        Step("at 155 0.5");
        Step("right 30");
        Assert.Equal((1, 2), (PlayerControl.TotalLevels, SceneIndex));
    }

    [Fact]
    public void FinishingTheLastLevelShowsTheFinalPanel()
    {
        Level(2);
        Step("at 5 0.5");
        Step("right 25");
        // Level 2 is the last one here: finishing it counts a level, shows the final panel and
        // slows time to a scale of 0.001.
        Assert.Equal((1, true, 0.001f), (PlayerControl.TotalLevels, Find("FinalPanel").activeSelf, Time.timeScale));
        Step("click Menu");
        Assert.Equal(0, SceneIndex);
    }

    [Fact]
    public void PauseStopsTimeAndRestartOrMenuLetThePlayerMoveAgain()
    {
        Level();
        var player = Find("Player");
        Step("Escape");
        // Pausing shows the pause panel and sets the same 0.001 time scale.
        Assert.Equal((true, 0.001f), (Find("PausePanel").activeSelf, Time.timeScale));
        // While paused, R neither rebuilds the player (it is the same object) nor does holding
        // right move it.
        Step("right R 10");
        Assert.Same(player, Find("Player"));
        Assert.Equal(0, At("Player").x, 2);
        Step("click Resume");
        Step("right 10");
        Assert.True(At("Player").x > 1);
        // Unpaused, R builds a new Player object.
        Step("R");
        Assert.NotSame(player, Find("Player"));
        Step("Escape");
        // Restart from the pause panel must leave the player able to move, and so must Menu
        // followed by loading level 1 again.
        Step("click Restart");
        Step("right 10");
        Assert.True(At("Player").x > 1);
        Step("Escape");
        Step("click Menu");
        Assert.Equal(0, SceneIndex);
        SceneManager.LoadScene(1);
        Step("2");
        Step("right 10");
        Assert.True(At("Player").x > 1);
    }

    [Fact]
    public void WindowAndCursorKeys()
    {
        Level();
        bool full = Screen.fullScreen;
        Step("F11");
        // F11 toggles full screen; a mouse step locks and hides the cursor, and F1 frees and shows
        // it.
        Assert.Equal(!full, Screen.fullScreen);
        Step("mouse1");
        Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
        Step("F1");
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));
    }

    [Fact]
    public void CheckpointPlaysOnTheFirstTouchOnly()
    {
        Level();
        Step("at -3 0.5");
        Step("left 5");
        // The first touch plays the checkpoint's Animation state.
        Assert.Equal("Animation", Animation("Checkpoint"));
        // The state is cleared by hand, so any later play would show up.
        Get<Animator>("Checkpoint").state = null;
        Step("right 10");
        Step("left 20");
        // Passing it again plays nothing.
        Assert.Null(Animation("Checkpoint"));
        // A crate with a body and collider, dropped just above the checkpoint, leaves the
        // checkpoint in its Idle state.
        var crate = new GameObject("Crate");
        crate.transform.position = new Vector2(-4, 3);
        crate.AddComponent<Rigidbody2D>();
        crate.AddComponent<BoxCollider2D>();
        Step("40");
        Assert.Equal("Idle", Animation("Checkpoint"));
    }

    [Fact]
    public void SlidesChangeEverySecond()
    {
        Level();
        Step("30");
        // The slide image reads Slide1 after thirty steps and Slide2 after thirty-five more.
        Assert.Equal("Slide1", Get<Image>("Slides").sprite.name);
        Step("35");
        Assert.Equal("Slide2", Get<Image>("Slides").sprite.name);
    }
}
