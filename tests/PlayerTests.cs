/*
 * Checks the player in level 1 (running, turning, jumps, wall slides, fruit, boxes and boosters)
 * by reading its velocity, position, scale and animator state after input steps.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class PlayerTests
{
    [Fact]
    public void WalksTurnsAndJumpsTwiceButNotThrice()
    {
        Level();
        Step("right 10");
        // Running speed is 8; the camera follows the player's x and the background texture has
        // scrolled.
        Assert.Equal(8, Velocity.x);
        Assert.Equal(1.6f, At("Player").x, 1);
        Assert.Equal(At("Player").x, At("Camera").x);
        Assert.True(Get<Renderer>("Background").material.mainTextureOffset.y > 0);
        Step("left");
        // Facing left flips the x scale to -1.
        Assert.Equal(-1, Find("Player").transform.localScale.x);
        Step("Space");
        // The first jump gives 18 up, W in the air gives a second jump back to 18, and UpArrow as
        // a third press adds nothing.
        Assert.Equal(18, Velocity.y);
        Step("15");
        Step("W");
        Assert.Equal(("Double Jump", 18f), (Animation("Player"), Velocity.y));
        Step("5");
        Step("UpArrow");
        Assert.True(Velocity.y < 18);
        Step("80");
        // The player lands back at y 0.5.
        Assert.Equal(0.5f, At("Player").y, 2);
    }

    [Fact]
    public void SlidesDownAWallAndJumpsOffAwayFromIt()
    {
        Level();
        Step("at -6.5 0.5");
        Step("left Space 12");
        Step("left 5");
        // Pressed against the wall on its left, the player slides at 3 down in OnWall, then jumps
        // off to the right at 4 across and 15 up.
        Assert.Equal(("OnWall", -3f), (Animation("Player"), Velocity.y));
        Step("Space");
        Assert.Equal((4f, 15f), (Velocity.x, Velocity.y));
    }

    [Fact]
    public void EachFruitCountsOnceAndIsGone()
    {
        Level();
        Step("at 2 0.5");
        Assert.Equal("1", Text("Fruits"));
        Assert.Contains("Collected", Program.Find("Apple(Clone)").Select(a => a.GetComponent<Animator>().state));
        Step("25");
        // Waiting neither counts the apple again nor adds another Apple(Clone).
        Assert.Equal(("1", 1), (Text("Fruits"), Program.Find("Apple(Clone)").Count()));
    }

    [Fact]
    public void BoxTakesTwoHitsThenBreaksIntoFallingFruit()
    {
        Level();
        Step("at 8.5 0.5");
        Step("Space 20");
        var box = Get<Boxes>("Box");
        // The first hit leaves health 1 with Box2Hited; after the second, health is 0 but the box
        // is still drawn.
        Assert.Equal(("Box2Hited", 1), (Animation("Box"), Field(box, "health")));
        Step("Space 20");
        Assert.Equal((0, true), (Field(box, "health"), Get<SpriteRenderer>("Box").enabled));
        Step("Space 5");
        // A few steps later it is hidden with its collider off, particles play, and two apples
        // drop as dynamic bodies.
        Assert.Equal((false, false, true), (Get<SpriteRenderer>("Box").enabled, Get<BoxCollider2D>("Box").enabled, Get<ParticleSystem>("Particles").isPlaying));
        Assert.Equal(2, Program.Find("Apple(Clone)").Count(a => a.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic));
    }

    [Fact]
    public void BoostersThrowUpTheFanHoldsAndSandSlows()
    {
        Level();
        Step("at 13 0.5");
        // The booster at x 13 gives 25 up and the trampoline at x 33 gives 30, while the fan at x
        // 56 leaves no sideways speed and holds 5 up.
        Assert.Equal(25, Velocity.y);
        Step("20");
        Step("at 33 0.5");
        Assert.Equal((30f, "Activated"), (Velocity.y, Animation("Trampline")));
        Step("at 56 1");
        Step("10");
        Assert.Equal((0f, 5f), (Velocity.x, Velocity.y));
        Step("at 66 0.5");
        Step("40");
        Step("right 2");
        // Sand at x 66 halves the running speed of 8 to 4, and ground at x 70 gives the full 8
        // again.
        Assert.Equal(4, Velocity.x);
        Step("at 70 0.5");
        Step("right 2");
        Assert.Equal(8, Velocity.x);
    }
}
