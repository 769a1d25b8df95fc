/*
 * Each test saves what it needs, registers the menu, world and battle scenes through World with
 * test-specific extras, loads scene 1 and drives it frame by frame with fake axes, keys and
 * clicks. The assertions then read positions, Animator parameters, Time.timeScale, the static
 * PlayerCharacter stats and the saved files. Helpers keep inputs from leaking between steps by
 * resetting axes and running a frame after each key press or click.
 */
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
    /// <summary>
    /// Reassigned by the scene builder on every load of scene 1, so after Play or Load it points at
    /// the newly built hero, not the one from the first load.
    /// </summary>
    private static PlayerController hero;

    /// <summary>The world: item assets, loader, hero at the origin, pause menu, keys, the extras.</summary>
    private static void World(System.Action extras = null) => WorldHero.Scenes(() =>
    {
        WorldHero.ItemAssets();
        WorldHero.Loader();
        hero = WorldHero.Hero(Vector3.zero);
        WorldHero.Keys(WorldHero.PauseMenu(), hero);
        extras?.Invoke();
    });

    /// <summary>
    /// Both axes go back to 0 after the frames run; otherwise the hero would keep moving during
    /// later RunFrame calls.
    /// </summary>
    private static void Walk(float x, int frames, float y = 0)
    {
        EngineHost.SetAxis("Horizontal", x);
        EngineHost.SetAxis("Vertical", y);
        EngineHost.RunFrames(frames);
        EngineHost.SetAxis("Horizontal", 0);
        EngineHost.SetAxis("Vertical", 0);
    }

    /// <summary>
    /// The frame after Escape lets the pause menu open; GameObject.Find only returns active
    /// objects, so the button must be visible before it can be found.
    /// </summary>
    private static void PauseAndClick(string button)
    {
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame();
        EngineHost.Click(GameObject.Find(button));
        EngineHost.RunFrame();
    }

    private static Enemies Find(string name) => GameObject.Find(name).GetComponent<Enemies>();

    /// <summary>
    /// The wall's near edge is at x 0.4 (100.4 minus radius 100). Pushing right and up for five
    /// frames leaves x at 0 while y reaches 0.15, or 0.03 per frame, so two frames left give the
    /// expected -0.06.
    /// </summary>
    [Fact]
    public void HeroWalksByTheAxesAndSlidesAlongAWall()
    {
        WorldHero.SavePlayer(d => d.Speed = 1.5f);
        World(() =>
        {
            var wall = WorldHero.Obj("Wall", null, typeof(CircleCollider2D));
            wall.transform.position = new Vector3(100.4f, 0, 0);
            wall.GetComponent<CircleCollider2D>().radius = 100;
        });
        EngineHost.LoadScene(1);
        Walk(1, 5, 1);
        Assert.Equal(0f, hero.transform.position.x, 4);
        Assert.Equal(0.15f, hero.transform.position.y, 4);
        Assert.Equal((1f, 1f, 1.5f), (hero.animator.GetFloat("X"), hero.animator.GetFloat("Y"), hero.animator.GetFloat("Speed")));

        // One frame that cannot move the hero right must drop the Animator's Speed to 0.
        Walk(1, 1);
        Assert.Equal(0f, hero.animator.GetFloat("Speed"));
        Walk(-1, 2);
        Assert.Equal(-0.06f, hero.transform.position.x, 4);
        Assert.True(hero.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(-1f, hero.animator.GetFloat("X"));
    }

    [Fact]
    public void EscapePausesAndResumeButtonResumes()
    {
        // The second Escape must leave the menu open. The Resume click restores timeScale 1
        // without running a frame.
        World();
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
    public void SwordSwingHitsPushesAndFinallyRemovesTheSlime()
    {
        // Two slimes stand 0.55 from the hero on opposite sides, so only the facing side should be
        // hit.
        World(() =>
        {
            WorldHero.Enemy("Slime", new Vector3(0.55f, 0, 0));
            WorldHero.Enemy("Slime2", new Vector3(-0.55f, 0, 0));
        });
        EngineHost.LoadScene(1);
        EngineHost.RunFrame();
        var slime = Find("Slime");
        hero.animator.SetBool("Attack", true);
        EngineHost.RunFrames(2);
        Assert.Equal(57, slime.Health);
        // The hit pushes the slime 0.5 further right, from 0.55 to 1.05.
        Assert.Equal(1.05f, slime.transform.position.x, 4);
        hero.animator.SetBool("Attack", false);
        EngineHost.RunFrame();
        Assert.False(hero.swordAttack.swordCollider.enabled);

        // One frame walking left turns the hero round. Damage raised to 60 makes this swing fatal,
        // while the right-hand slime's health must stay at 57.
        Walk(-1, 1);
        EngineHost.SetField(hero.swordAttack, "damage", 60f);
        hero.animator.SetBool("Attack", true);
        EngineHost.RunFrames(2);
        Assert.Null(GameObject.Find("Slime2"));
        Assert.Equal(57, slime.Health);

        // After saving and pressing Play, the dead slime must be absent from the reloaded world
        // and from the enemy save. The enemy asset under Resources must not have been edited.
        PauseAndClick("Save");
        EngineHost.Click(GameObject.Find("Play"));
        EngineHost.RunFrame();
        Assert.Null(GameObject.Find("Slime2"));
        Assert.DoesNotContain(Resources.Load<EnemyInfo>("Enemies/Enemies_all").Enemies, e => e.name == "Slime2");
        Assert.Equal(new[] { "Slime" }, BinarySerializer.DeserializeEnemy().EnemiesAll.ConvertAll(e => e.PrefabName));
    }

    [Fact]
    public void SaveAndQuitThenTheWorldRestoresHeroAndEnemies_LoadReloadsTheSave()
    {
        World(() => WorldHero.Enemy("Slime", new Vector3(2, 0, 0)));
        EngineHost.LoadScene(1);
        Walk(1, 5);
        var slime = Find("Slime");
        PauseAndClick("Save");
        // Save leaves the world scene, so the hero is gone and time runs at 1 again.
        Assert.Null(GameObject.Find("Player"));
        Assert.Equal(1, Time.timeScale);

        EngineHost.Click(GameObject.Find("Play"));
        EngineHost.RunFrame();
        // The hero reappears at the saved x 0.1. The slime is a new object with the same name,
        // attack and exp, and its health is back to 60.
        Assert.Equal(0.1f, hero.transform.position.x, 4);
        var again = Find("Slime");
        Assert.NotSame(slime, again);
        Assert.Equal((slime.Name, slime.Attack, slime.Exp, 60f), (again.Name, again.Attack, again.Exp, again.Health));

        // Walking past the save point and then pressing Load must bring the hero back to 0.1.
        Walk(1, 5);
        PauseAndClick("Load");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0.1f, hero.transform.position.x, 4);
    }

    [Fact]
    public void TouchingAnEnemyShowsItsCard_FleeingOrFightingRestoresTime()
    {
        World(() =>
        {
            WorldHero.EncounterCard(hero);
            WorldHero.Enemy("Slime", new Vector3(0.4f, 0, 0));
            WorldHero.Enemy("Ghost", new Vector3(-0.18f, -0.5f, 0));
        });
        // Stray is created after the scene loads, outside the builder. The test expects the first
        // frame to open no card even though it overlaps the hero.
        EngineHost.LoadScene(1);
        Find("Ghost").SetGhostCharacter();
        WorldHero.Enemy("Stray", new Vector3(0, 0.25f, 0));
        EngineHost.RunFrame();
        Assert.Equal(1, Time.timeScale);
        Walk(1, 10);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(Find("Slime").Name, Shown("Name"));
        Assert.Equal("60", Shown("Health"));

        // Run moves the hero to x -0.18, sets health to 28.5, hides the card and restores time.
        EngineHost.Click(GameObject.Find("Run"));
        Assert.Equal(-0.18f, hero.transform.position.x, 4);
        Assert.Equal(28.5f, PlayerCharacter.Health);
        Assert.Null(GameObject.Find("ButtleArena"));
        Assert.Equal(1, Time.timeScale);

        Walk(0, 15, -1);
        Assert.Equal(Find("Ghost").Name, Shown("Name"));
        // Running from the ghost only disables the Run button and leaves time stopped. Fight
        // restores time, and the ghost, unlike the slime, must still exist in battle scene 2.
        EngineHost.Click(GameObject.Find("Run"));
        Assert.False(GameObject.Find("Run").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.Equal(0, Time.timeScale);
        EngineHost.Click(GameObject.Find("Fight"));
        Assert.Equal(1, Time.timeScale);
        EngineHost.LoadScene(2);
        Assert.NotNull(GameObject.Find("Ghost"));
        Assert.Null(GameObject.Find("Slime"));
    }

    [Fact]
    public void EnemiesTakeTheSlimePreset_GhostPresetAndDrops_DeadRemovesThem()
    {
        World(() =>
        {
            WorldHero.Enemy("Slime", new Vector3(2, 0, 0));
            WorldHero.Enemy("Ghost", new Vector3(4, 0, 0));
            // FuncMonster on a third enemy lets the test check that its own Dead also removes the
            // object.
            WorldHero.Enemy("Trap", new Vector3(6, 0, 0)).gameObject.AddComponent<Assets.Characters.Enemy.Slime.FuncMonster>();
        });
        EngineHost.LoadScene(1);
        var slime = Find("Slime");
        Assert.EndsWith("(Слизь)", slime.Name);
        Assert.Equal((60f, 60f), (slime.Health, slime.HealthMax));
        // Slime exp is random within 10..19, and the ghost's herb drop count within 5..9, so
        // ranges are asserted.
        Assert.InRange(slime.Exp, 10, 19);

        var ghost = Find("Ghost");
        ghost.SetGhostCharacter();
        Assert.EndsWith("(Призрак)", ghost.Name);
        Assert.Equal((100f, 1.5f), (ghost.Health, ghost.Speed));
        var drop = ghost.GetItemCountWorldSpawn()[0];
        Assert.Equal("Лечебная трава", drop.Item1.Name);
        Assert.InRange(drop.Item2, 5, 9);

        ghost.Dead();
        GameObject.Find("Trap").GetComponent<Assets.Characters.Enemy.Slime.FuncMonster>().Dead();
        EngineHost.RunFrame();
        Assert.Null(GameObject.Find("Ghost"));
        Assert.Null(GameObject.Find("Trap"));
        Assert.NotNull(GameObject.Find("Slime"));
    }

    [Fact]
    public void LoadingRestoresTheSave_AfterAWonFightTheEnemyStaysAsACorpseWithDrops()
    {
        // The save places the hero at (1, 2, 0) and lists Bat as defeated, so both Bats must be
        // removed at load.
        WorldHero.SavePlayer(d =>
        {
            d.InitPositionPlayer(1, 2, 0);
            d.Attack = 7;
            d.Slot1 = Assets.Characters.Player.PlayerMagic.MagicType.Fireball;
            d.List.Add(Assets.Characters.Player.PlayerSkills.SkillType.MaxHP_1);
            d.EnemyDefeated.Add("Bat");
        });
        World(() =>
        {
            WorldHero.EncounterCard(hero);
            WorldHero.Enemy("Bat", new Vector3(3, 3, 0));
            WorldHero.Enemy("Bat", new Vector3(3, 4, 0));
            WorldHero.Enemy("Ghost", new Vector3(1.4f, 2, 0));
        });
        EngineHost.LoadScene(1);
        EngineHost.RunFrame();
        Assert.Equal(new Vector3(1, 2, 0), hero.transform.position);
        Assert.Null(GameObject.Find("Bat"));
        Assert.Equal(7, PlayerCharacter.Attack);
        Assert.Equal(Assets.Characters.Player.PlayerMagic.MagicType.Fireball, Assets.Characters.Player.PlayerMagic.slot1);
        Assert.True(hero.GetPlayerSkills().IsSkillUnlocked(Assets.Characters.Player.PlayerSkills.SkillType.MaxHP_1));

        Find("Ghost").SetGhostCharacter();
        // Fifteen frames to the right bring the hero from x 1 to the ghost at x 1.4, which opens
        // its card.
        Walk(1, 15);
        EngineHost.Click(GameObject.Find("Fight"));
        EngineHost.LoadScene(2);
        // What the battle does on a win: save with no position, back to the world with the enemy.
        WorldHero.SavePlayer(d => d.SaveChanges());
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        UnityEngine.SceneManagement.SceneManager.MoveGameObjectToScene(TriggerEnemy.enemyButtles[0].Obj, UnityEngine.SceneManagement.SceneManager.GetActiveScene());
        EngineHost.RunFrame();

        var corpse = GameObject.Find("Ghost");
        Assert.False(corpse.GetComponent<CircleCollider2D>().enabled);
        Assert.True(corpse.GetComponent<Animator>().GetBool("isDead"));
        Assert.Null(GameObject.Find("Bat"));
        // The first spawned item is the ghost's drop. Its name joins the item name and its text
        // with "|", and both it and the hero sit on the corpse.
        var drop = GameObject.Find("ItemWorldMir").transform.GetChild(0).GetComponent<ItemWorld>();
        Assert.Equal("Лечебная трава|" + drop.GetText(), drop.name);
        Assert.Equal(corpse.transform.position, drop.transform.position);
        Assert.Equal(corpse.transform.position, hero.transform.position);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ExpLabelRisesAndFades_ExpCountsUp_LevelUpFlashesAndGrantsPoints()
    {
        // The saved level is 0, yet the view must show "1". Exp 40 against a cap of 50 is the
        // starting state.
        WorldHero.SavePlayer(d => (d.Level, d.Exp, d.CountTalant, d.SkillsCount) = (0, 40, 0, 0));
        LevelView view = null;
        World(() => view = WorldHero.LevelView(hero));
        EngineHost.LoadScene(1);
        EngineHost.RunFrame();
        Assert.Equal(("1", "40", "50"), (view.levelText.text, view.txtExp.text, view.txtExpMax.text));

        // Adding 20 gives 60, which passes the cap of 50. After the count-up the level is 2 with
        // 60 − 50 = 10 exp and a new cap of 120. Mid-count, after 5 frames, the text lies between
        // 42 and 49.
        view.ClickButtonExp(20);
        EngineHost.RunFrames(5);
        var label = GameObject.Find("TextLvlExp(Clone)").GetComponent<TMPro.TextMeshProUGUI>();
        Assert.Equal("+ 20 exp", label.text);
        Assert.InRange(int.Parse(view.txtExp.text), 42, 49);
        Assert.Equal("1", view.levelText.text);

        // At frame 30 the label is partly faded and above its start, and the LevelUp material is
        // on the hero.
        EngineHost.RunFrames(25);
        Assert.Equal(("2", "10", "120"), (view.levelText.text, view.txtExp.text, view.txtExpMax.text));
        Assert.InRange(label.color.a, 0.01f, 0.99f);
        Assert.True(label.transform.localPosition.y > 0);
        Assert.Equal("LevelUp", hero.GetComponent<SpriteRenderer>().material.name);
        Assert.Equal(1.02f, PlayerCharacter.Speed);

        // By frame 80 the label is destroyed, the Base material is back, and the talent and skill
        // counts have risen to 3 and 1.
        EngineHost.RunFrames(50);
        Assert.Null(GameObject.Find("TextLvlExp(Clone)"));
        Assert.Equal("Base", hero.GetComponent<SpriteRenderer>().material.name);
        Assert.Equal((3, 1), (Assets.Characters.Player.PlayerTalants.CountTalant, Assets.Characters.Player.PlayerSkills.SkillsCount));
    }
}
