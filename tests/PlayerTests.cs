using UnityEngine;
using Xunit;
using static Game;

public class PlayerTests
{
    [Fact]
    public void Job7_WalksTurnsAndJumpsTwiceButNotThrice()
    {
        Level();
        Step("right 10");
        Assert.Equal(8, Velocity.x);
        Assert.Equal(1.6f, At("Player").x, 1);
        Assert.Equal(At("Player").x, At("Camera").x);
        Assert.True(Get<Renderer>("Background").material.mainTextureOffset.y > 0);
        Step("left");
        Assert.Equal(-1, Find("Player").transform.localScale.x);
        Step("Space");
        Assert.Equal(18, Velocity.y);
        Step("15");
        Step("W");
        Assert.Equal(("Double Jump", 18f), (Animation("Player"), Velocity.y));
        Step("5");
        Step("UpArrow");
        Assert.True(Velocity.y < 18);
        Step("80");
        Assert.Equal(0.5f, At("Player").y, 2);
    }
}
