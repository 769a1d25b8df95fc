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

    [Fact]
    public void W4_SwordSwingHitsPushesAndFinallyRemovesTheSlime()
    {
        PlayerController hero = null;
        Enemies slime = null;
        WorldHero.Scenes(() =>
        {
            hero = WorldHero.Hero(Vector3.zero);
            slime = WorldHero.Enemy("Slime", new Vector3(0.55f, 0, 0));
            WorldHero.Enemy("Slime2", new Vector3(-0.55f, 0, 0));
        });
        EngineHost.LoadScene(1);
        EngineHost.RunFrame();
        hero.animator.SetBool("Attack", true);
        EngineHost.RunFrames(2);
        Assert.Equal(57, slime.Health);
        Assert.Equal(1.05f, slime.transform.position.x, 4);
        hero.animator.SetBool("Attack", false);
        EngineHost.RunFrame();
        Assert.False(hero.swordAttack.swordCollider.enabled);

        EngineHost.SetAxis("Horizontal", -1);
        EngineHost.RunFrame();
        EngineHost.SetField(hero.swordAttack, "damage", 60f);
        hero.animator.SetBool("Attack", true);
        EngineHost.RunFrames(2);
        Assert.Null(GameObject.Find("Slime2"));
        Assert.Equal(57, slime.Health);
    }
}
