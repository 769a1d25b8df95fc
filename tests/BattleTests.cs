/*
 * Exercises a whole battle through the scenes BattleScene builds: each test registers the scenes,
 * writes enemy and player saves, enters the fight, then clicks buttons, presses the shown letters
 * and runs fixed frame counts. Results are read from shown texts, component state and the damage
 * texts recorded in Seen, in the order the clips' "Seen" events fired. Scenes are switched by the
 * game itself, and ToWorld waits for it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Assets.Characters.Player.PlayerMagic;
using static BattleScene;

public class BattleTests : GameTest
{
    /// <summary>
    /// Each key gets its own frame, so every press is handled before the next arrives.
    /// </summary>
    private static void Press(params KeyCode[] keys)
    {
        foreach (var key in keys)
        {
            EngineHost.PressKey(key);
            EngineHost.RunFrame();
        }
    }

    /// <summary>Runs frames until the battle is over and the world has loaded.</summary>
    private static void ToWorld()
    {
        // Stops once the active scene is no longer index 2; the 1000-frame cap ends the loop if
        // the battle never finishes.
        for (int i = 0; i < 1000 && SceneManager.GetActiveScene().buildIndex == 2; i++) EngineHost.RunFrame();
    }

    /// <summary>
    /// Returns null when no "DamageMagic" object for that effect exists, which the tests use to
    /// check that an effect has ended.
    /// </summary>
    private static string Icon(string effect) =>
        GameObject.Find("DamageMagic" + effect)?.transform.Find("Rollback").GetComponent<TMPro.TextMeshProUGUI>().text;

    private static void Click(string name) => EngineHost.Click(GameObject.Find(name));

    [Fact]
    public void BonusTables_AttackAndDefenceRoundsAddTheirTableUpToIntellectPlusOneRounds()
    {
        // With Intellect 1 the test name's limit is two bonus rounds, and two full sets of letters
        // show a count of 2 and a ratio of 5%.
        Register();
        SaveSlime(60, 2, 0);
        WorldHero.SavePlayer(p => { p.Defense = 0; p.Intellect = 1; });
        Enter();
        Click("ButtonAttack");
        Press(Letters());
        Press(Letters());
        Assert.Equal("2", Shown("txtKoefCount"));
        Assert.Equal("5%", Shown("txtRatio"));
        Press(Letters());
        EngineHost.RunFrames(750);
        // Seen[0] holds the player's hit, recorded before the ratio drops back to 0%.
        Assert.Equal("- 3.15 xp", Seen[0]);
        Assert.Equal("0%", Shown("txtRatio"));
        Assert.Equal("3", Shown("txtAttack"));

        // A defence turn uses the same letters; its two rounds show 0.3% in the ratio and then in
        // txtDefense after the turn.
        Click("ButtonDefense+");
        Press(Letters());
        Press(Letters());
        Assert.Equal("0.3%", Shown("txtRatio"));
        EngineHost.RunFrames(760);
        Assert.Equal("0.3%", Shown("txtDefense"));
    }

    [Fact]
    public void TheBonusRoundsStopAtTheTablesTenthEntry()
    {
        Register();
        SaveSlime(60, 2, 0);
        WorldHero.SavePlayer(p => { p.Defense = 0; p.Intellect = 10; });
        Enter();
        Click("ButtonAttack");
        // Eleven sets of letters with Intellect 10 would allow eleven rounds, yet the count stops
        // at 10 and the ratio at 625%.
        for (int i = 0; i < 11; i++) Press(Letters());
        Assert.Equal("10", Shown("txtKoefCount"));
        Assert.Equal("625%", Shown("txtRatio"));
        EngineHost.RunFrames(700);
        Assert.Equal("- 21.75 xp", Seen[0]);
    }

    [Fact]
    public void LettersGiveABonusRoundAWrongKeyPausesAndTheTimeOutPlaysBothTurns()
    {
        Register();
        SaveSlime(60, 2, 0);
        WorldHero.SavePlayer(p => p.Defense = 0);
        Enter();
        Assert.Equal("Джек", Shown("txtName"));
        Assert.Equal("15", Shown("txtTime"));
        Click("ButtonAttack");
        Assert.False(GameObject.Find("ButtonRun").GetComponent<Button>().interactable);
        var keys = Letters();
        // Alpha1 is not one of the letters, so it is the wrong key: tile 1 stays active and tile 2
        // does not light up.
        Press(keys[0], KeyCode.Alpha1, keys[1]);
        Assert.Equal(Color_UI.ColorGameBackKeyboardActive, GameObject.Find("keyboard1Image").GetComponent<Image>().color);
        Assert.Equal(Color_UI.ColorGameBackKeyboard, GameObject.Find("keyboard2Image").GetComponent<Image>().color);
        // These frames wait out the pause a wrong key causes before the remaining five letters
        // complete a round.
        EngineHost.RunFrames(11);
        Press(keys.Skip(1).ToArray());
        Assert.Equal("1", Shown("txtKoefCount"));
        Assert.Equal("2%", Shown("txtRatio"));
        Assert.Equal(Color_UI.ColorGameBackKeyboard, GameObject.Find("keyboard2Image").GetComponent<Image>().color);

        EngineHost.RunFrames(740);
        Assert.Equal("- 3.06 xp", Seen[0]);
        // 60 minus the 3.06 hit is 56.94, shown as 57.
        Assert.Equal("57", Shown("txtHPEnemy"));
        // Seen[1] is the enemy's hit; only its first digit is checked, and 30 minus a hit starting
        // with 2 is shown as 28.
        Assert.StartsWith("- 2", Seen[1]);
        Assert.Equal("28", Shown("txtHP"));
        Assert.Equal("11", Shown("txtMana"));
        // The timer is back at its starting 15 and Attack is clickable again for the next turn.
        Assert.Equal("15", Shown("txtTime"));
        Assert.True(GameObject.Find("ButtonAttack").GetComponent<Button>().interactable);
    }

    [Fact]
    public void TimedOutFleeCostsHealthAndGivesTheEnemyItsTurnAFinishedOneEscapes()
    {
        Register();
        SaveSlime(60, 2, 0);
        WorldHero.SavePlayer(p => { p.Defense = 0; p.HealthMax = 100; });
        Enter();
        // No letters are pressed, so this flee times out; the test checks the cost it takes and
        // the enemy turn that follows.
        Click("ButtonRun");
        EngineHost.RunFrames(510);
        Assert.Equal("24", Shown("txtHP"));
        Assert.Equal("10", Shown("txtMana"));

        // This flee is completed with the letters and ends the battle, so ToWorld returns to scene
        // 1 with the hero at the slime's x of 0.25.
        Click("ButtonRun");
        Press(Letters());
        ToWorld();
        Assert.Equal(7, PlayerCharacter.Health, 0);
        Assert.Equal(0.25f, GameObject.FindGameObjectWithTag("Player").transform.position.x);
    }

    [Fact]
    public void LostBattleSavesZeroHealthAWonOneLeavesTheCorpseAndShowsTheExp()
    {
        Register();
        // Enemy attack 40 against defence 0 loses the fight, which saves health 0 and leaves the
        // slime's collider on.
        SaveSlime(60, 40, 0);
        WorldHero.SavePlayer(p => p.Defense = 0);
        Enter();
        Click("ButtonDefense+");
        ToWorld();
        Assert.Equal(0, BinarySerializer.DeserializePlayer().Health);
        Assert.True(GameObject.Find("Slime").GetComponent<CircleCollider2D>().enabled);

        // The second fight needs a fresh host, so the scenes are registered again, which also
        // clears Seen.
        EngineHost.Reset();
        Register();
        // An enemy with health 2 dies from one attack; the hero is placed on the corpse and the
        // shown exp matches Slime's 15.
        SaveSlime(2, 1, 0);
        WorldHero.SavePlayer(p => { });
        Enter();
        Click("ButtonAttack");
        ToWorld();
        var slime = GameObject.Find("Slime");
        Assert.False(slime.GetComponent<CircleCollider2D>().enabled);
        Assert.True(slime.GetComponent<Animator>().GetBool("isDead"));
        Assert.Equal(slime.transform.position, GameObject.FindGameObjectWithTag("Player").transform.position);
        Assert.Equal("+ 15 exp", Shown("TextLvlExp(Clone)"));

        // Walking right for ten frames reaches Slime2 at 0.7, whose exp of 20 is shown after the
        // next win.
        EngineHost.SetAxis("Horizontal", 1);
        EngineHost.RunFrames(10);
        Click("Fight");
        EngineHost.RunFrame();
        Click("ButtonAttack");
        ToWorld();
        Assert.Equal("+ 20 exp", Shown("TextLvlExp(Clone)"));
    }

    [Fact]
    public void SlotsCastSpellsWithStatusIconsAndCooldownsAndAnIconExplainsItsEffect()
    {
        Register();
        SaveSlime(60, 2, 0);
        // Slot2 has no spell, so no Slot2 object is found.
        WorldHero.SavePlayer(p => { p.Defense = 0; p.Slot1 = MagicType.DefenceIron; p.Slot3 = MagicType.Fireball; });
        Enter();
        Assert.Equal("DefenceIron", GameObject.Find("Slot1").GetComponent<Image>().sprite.name);
        Assert.Null(GameObject.Find("Slot2"));
        Click("Slot3");
        Assert.Equal("- 15 xp", Shown("damageHP"));
        Assert.Equal("1", Icon("AttackProc"));
        // After Fireball the cooldown shows 3, and the slot button is not interactable.
        var cooldown = GameObject.Find("Slot3").transform.Find("Collback");
        Assert.Equal("3", cooldown.Find("Text").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.False(GameObject.Find("Slot3").GetComponent<Button>().interactable);
        var hint = GameObject.Find("DamageMagicCanvas").GetComponent<Canvas>();
        // Pointer enter on the icon shows the hint canvas with that effect's text; exit hides it
        // again.
        EngineHost.Enter(GameObject.Find("DamageMagicAttackProc"));
        Assert.True(hint.enabled);
        Assert.Equal("Атака игрока в несколько раз.\nМгновенное действие.", Shown("DamageMagicText"));
        EngineHost.Exit(GameObject.Find("DamageMagicAttackProc"));
        Assert.False(hint.enabled);
        Click("Slot1");
        Assert.Equal("20%", Shown("txtDefense"));
        Assert.Equal("3", Icon("DefenseUpdate"));

        Click("ButtonAttack");
        EngineHost.RunFrames(751);
        // 60 minus the Fireball's 15 is 45, and the attack turn brings it to 42; the Fireball icon
        // is gone and the cooldown drops to 2 of 3.
        Assert.Equal("42", Shown("txtHPEnemy"));
        Assert.Null(Icon("AttackProc"));
        Assert.Equal("2", Icon("DefenseUpdate"));
        Assert.Equal("2", cooldown.Find("Text").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal(2 / 3f, cooldown.GetComponent<Image>().fillAmount, 4);
    }

    [Fact]
    public void FreezingSkipsTheEnemyTurnsThenTheEnemyActsAgain()
    {
        Register();
        SaveSlime(60, 2, 0);
        WorldHero.SavePlayer(p => { p.Defense = 0; p.Slot1 = MagicType.AbsoluteZero; p.Slot2 = MagicType.IceDeath; });
        Enter();
        Click("Slot1");
        // AbsoluteZero tints the enemy sprite with the freezing colour.
        Assert.Equal(Color_UI.ColorGameFreezing, GameObject.Find("SpriteEnemy").GetComponent<SpriteRenderer>().color);
        for (int turn = 1; turn <= 3; turn++)
        {
            Click("ButtonAttack");
            EngineHost.RunFrames(751);
        }
        // Three turns record four texts, so per the test's name the enemy hit only once, bringing
        // health to 28, and the tint is back to normal.
        Assert.Equal(4, Seen.Count);
        Assert.Equal("28", Shown("txtHP"));
        Assert.Equal(Color_UI.ColorGameOriginPerson, GameObject.Find("SpriteEnemy").GetComponent<SpriteRenderer>().color);

        Click("Slot2");
        for (int turn = 1; turn <= 6; turn++)
        {
            Click("ButtonAttack");
            EngineHost.RunFrames(751);
        }
        // Six more turns add eight texts, so the enemy hit twice more, bringing health from 28 to
        // 24.
        Assert.Equal(12, Seen.Count);
        Assert.Equal("24", Shown("txtHP"));
    }

    [Fact]
    public void HealingStopsAtTheMaximumTimedBonusesEndWithTheirStepsAndACooldownEnds()
    {
        Register();
        SaveSlime(60, 2, 0);
        // Health 25 with three spells cast at once; the heal shows 30 a frame later, the same
        // maximum shown in the other tests.
        WorldHero.SavePlayer(p => { p.Health = 25; p.Slot1 = MagicType.Health2; p.Slot2 = MagicType.SwordAsura; p.Slot3 = MagicType.LoversSun; });
        Enter();
        Click("Slot1");
        Click("Slot2");
        Click("Slot3");
        Assert.Equal("9", Shown("txtAttack"));
        Assert.Equal("45%", Shown("txtDefense"));
        Assert.Equal("5%", Shown("txtRatio"));
        EngineHost.RunFrame();
        Assert.Equal("30", Shown("txtHP"));
        Click("ButtonDefense+");
        EngineHost.RunFrames(751);
        Assert.Equal("1", Icon("KoefUp"));
        Click("ButtonDefense+");
        EngineHost.RunFrames(751);
        Assert.Equal("3", Icon("AttackUpdate"));
        for (int turn = 1; turn <= 3; turn++)
        {
            Click("ButtonDefense+");
            EngineHost.RunFrames(751);
        }
        // After five defence turns the attack bonus icon is gone, attack, defence and ratio are
        // back to 3, 25% and 0%, and Slot1's cooldown has ended.
        Assert.Null(Icon("AttackUpdate"));
        Assert.Equal("3", Shown("txtAttack"));
        Assert.Equal("25%", Shown("txtDefense"));
        Assert.Equal("0%", Shown("txtRatio"));
        Assert.False(GameObject.Find("Slot1").transform.Find("Collback").gameObject.activeSelf);
        Assert.True(GameObject.Find("Slot1").GetComponent<Button>().interactable);
    }

    [Fact]
    public void ASpellStillOnWhenAFightIsWonEndsWithThatFight()
    {
        Register();
        SaveSlime(2, 1, 0);
        WorldHero.SavePlayer(p => { p.Defense = 0; p.Slot1 = MagicType.DefenceIron; });
        Enter();
        // DefenceIron is cast in a fight that ends with one attack, so the check after the next
        // fight shows whether it carried over.
        Click("Slot1");
        Click("ButtonAttack");
        ToWorld();
        EngineHost.SetAxis("Horizontal", 1);
        EngineHost.RunFrames(10);
        Click("Fight");
        EngineHost.RunFrame();
        for (int turn = 1; turn <= 3; turn++)
        {
            Click("ButtonDefense+");
            EngineHost.RunFrames(751);
        }
        // Three defence turns against Slime2 still show 0%, as the saved defence is 0.
        Assert.Equal("0%", Shown("txtDefense"));
    }

    [Fact]
    public void DefenceBlocksBothWaysAndADefenceRoundCapsItAt70Percent()
    {
        Register();
        SaveSlime(60, 2, 1);
        WorldHero.SavePlayer(p => p.Defense = 1);
        Enter();
        Click("ButtonAttack");
        EngineHost.RunFrames(751);
        // With defence 1 on both sides, both hits record "Блок" and no health is lost.
        Assert.Equal(new[] { "Блок", "Блок" }, Seen);
        Assert.Equal("60", Shown("txtHPEnemy"));
        Assert.Equal("30", Shown("txtHP"));
        Assert.Equal("100%", Shown("txtDefense"));
        Click("ButtonDefense+");
        EngineHost.RunFrames(751);
        // A defence round brings the shown 100% down to 70%.
        Assert.Equal("70%", Shown("txtDefense"));
    }
}
