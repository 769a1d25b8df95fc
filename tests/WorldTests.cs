using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
    [Fact]
    public void W2_HeroWalksByTheAxesAndSlidesAlongAWall()
    {
        PlayerController hero = null;
        WorldHero.Scenes(() =>
        {
            hero = WorldHero.Hero(new Vector3(0.2f, 0, 0));
            var wall = WorldHero.Obj("Wall", null, typeof(CircleCollider2D));
            wall.transform.position = new Vector3(100.6f, 0, 0);
            wall.GetComponent<CircleCollider2D>().radius = 100;
        });
        EngineHost.LoadScene(1);
        PlayerCharacter.Speed = 1.5f;
        EngineHost.SetAxis("Horizontal", 1);
        EngineHost.SetAxis("Vertical", 1);
        EngineHost.RunFrames(5);
        Assert.Equal(0.2f, hero.transform.position.x, 4);
        Assert.Equal(0.15f, hero.transform.position.y, 4);
        Assert.Equal(1.5f, hero.animator.GetFloat("Speed"));
        Assert.Equal(1f, hero.animator.GetFloat("Y"));

        EngineHost.SetAxis("Vertical", 0);
        EngineHost.RunFrame();
        Assert.Equal(0f, hero.animator.GetFloat("Speed"));
        EngineHost.SetAxis("Horizontal", -1);
        EngineHost.RunFrames(2);
        Assert.Equal(0.14f, hero.transform.position.x, 4);
        Assert.True(hero.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(-1f, hero.animator.GetFloat("X"));
    }

    [Fact]
    public void W5_EscapePausesAndResumeButtonResumes()
    {
        WorldHero.Scenes(() => WorldHero.Keys(WorldHero.PauseMenu(), WorldHero.Hero(Vector3.zero)));
        EngineHost.LoadScene(1);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame();
        Assert.NotNull(GameObject.Find("PauseMenu"));
        Assert.Equal(0, Time.timeScale);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame();
        Assert.NotNull(GameObject.Find("PauseMenu"));

        EngineHost.Click(GameObject.Find("Resume"));
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.Equal(1, Time.timeScale);
    }
}
