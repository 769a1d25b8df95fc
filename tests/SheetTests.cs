/*
 * Drives the built character sheet with clicks and pointer events and checks what it shows and
 * what it writes back to the static player state. Each test sets PlayerCharacter, PlayerTalants or
 * PlayerSkills values before calling LoadSheet, so the scripts read those values when they start.
 * Taps go through Tap, and results are read from private text fields through Text, from tints
 * through Tint, and from object activity. The tests cover the tabs, stat upgrades with their
 * talent costs and caps, hover help, the two skill trees, and buying and equipping spells into
 * three slots.
 */
using Assets.Characters.Player;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SheetTests : SheetScene
{
    /// <summary>
    /// Each tab opens its canvas and tints its button green; opening another tab closes the first
    /// and whitens its button, and tapping the open tab again closes everything under it.
    /// </summary>
    [Fact]
    public void TabsShowTheStatsSkillsOrArmamentCanvasAndCloseAll()
    {
        LoadSheet();
        Tap("ButtonSpecific");
        Assert.True(Obj("CanvasSpecific").activeSelf);
        Assert.Equal(Color.green, Tint(Obj("ButtonSpecific")));

        Tap("ButtonSkills");
        Assert.False(Obj("CanvasSpecific").activeSelf);
        Assert.Equal(Color.white, Tint(Obj("ButtonSpecific")));
        Assert.Equal(Color.green, Tint(Obj("ButtonSkills")));
        Tap("ButtonCommon");
        // Hovering a skill node shows the tooltip, so the next tap can check that the tooltip
        // closes along with the skills canvas and tree.
        EngineHost.Enter(Obj("MaxHP_1"));
        Assert.True(Obj("ToolTip").activeSelf);

        Tap("ButtonSkills");
        Assert.False(Obj("CanvasSkills").activeSelf);
        Assert.False(Obj("ToolTip").activeSelf);
        Assert.False(Obj("CommonTree").activeSelf);

        // Going from Specific straight to Armament, the armament canvas replaces the specific one
        // rather than opening beside it.
        Tap("ButtonSpecific ButtonArmament");
        Assert.True(Obj("canvasArmament").activeSelf);
        Assert.Equal(Color.green, Tint(Obj("ButtonArmament")));
        Assert.False(Obj("CanvasSpecific").activeSelf || Obj("CanvasSkills").activeSelf);
        Tap("ButtonArmament");
        Assert.False(Obj("canvasArmament").activeSelf);
        Assert.Equal(Color.white, Tint(Obj("ButtonArmament")));
    }

    /// <summary>
    /// Looked up on each use because every LoadSheet builds a new instance.
    /// </summary>
    private static SpecificationsInterface Stats => One<SpecificationsInterface>();

    /// <summary>
    /// Starts with 4 talents: Mana shows 10 now and 15 next, Lucky shows 15% and 20%, and Defence
    /// 0.15 shows as 15% and 16%.
    /// </summary>
    [Fact]
    public void StatsUpgradeAWorkingCopyThatResetDropsAndEnterCommits()
    {
        (PlayerCharacter.Attack, PlayerCharacter.Defense, PlayerCharacter.Mana, PlayerCharacter.ManaMax) = (3, 0.15f, 10, 15);
        (PlayerCharacter.Intellect, PlayerCharacter.Lucky, PlayerTalants.CountTalant) = (5, 15, 4);
        LoadSheet();
        Tap("ButtonSpecific");
        Assert.Equal("4", Text(Stats, "txtTalant"));
        Assert.Equal(new[] { "3", "4", "15%", "16%", "10", "15", "5", "6", "15%", "20%" }, new[] { "Attack", "Defence", "Mana", "Intellect", "Lucky" }
            .SelectMany(n => new[] { Text(Stats, $"txt{n}Prev"), Text(Stats, $"txt{n}Next") }));
        EngineHost.Enter(Obj("RowMana"));
        // Hovering the Mana row fills the help panel for Mana at level 1, costing 3.
        Assert.Equal(("1 уровень", "3", "Мана"), (Text(Stats, "txtLevelCharacter"), Text(Stats, "txtLevelCharacterPrice"), Text(Stats, "txtTypeCharacter")));
        Assert.StartsWith("Мана - ", Text(Stats, "txtDescriptionCharacter"));

        // The mana upgrade spends 3 of the 4 talents and reaches 15, so the next value reads MAX
        // and the button is no longer interactive. With 1 talent left, attack stays white while
        // intellect is red, and tapping intellect leaves talents at 1 and intellect at 5.
        Tap("manaButton");
        Assert.Equal(("1", "15", "MAX"), (Text(Stats, "txtTalant"), Text(Stats, "txtManaPrev"), Text(Stats, "txtManaNext")));
        Assert.False(Obj("manaButton").GetComponent<Button>().interactable);
        Assert.Equal(Color.white, Tint(Obj("attackButton")));
        Assert.Equal(Color.red, Tint(Obj("intellectButton")));
        Tap("intellectButton");
        Assert.Equal(("1", "5"), (Text(Stats, "txtTalant"), Text(Stats, "txtIntellectPrev")));

        // Reset drops the uncommitted upgrades: talents return to 4, and mana to 10 with 15 next.
        Tap("ButtonReset");
        Assert.Equal(("4", "10", "15"), (Text(Stats, "txtTalant"), Text(Stats, "txtManaPrev"), Text(Stats, "txtManaNext")));
        Assert.True(Obj("manaButton").GetComponent<Button>().interactable);
        // An upgrade only changes the working copy, so PlayerCharacter.Attack stays 3 until Enter.
        // Enter then writes attack 4 and spends 1 talent (4 → 3), while mana stays 10 because the
        // reset dropped its upgrade.
        Tap("attackButton");
        Assert.Equal(3, PlayerCharacter.Attack);
        Tap("ButtonEnter");
        Assert.Equal((4f, 10, 3), (PlayerCharacter.Attack, PlayerCharacter.Mana, PlayerTalants.CountTalant));
        Assert.Equal(("4", "5"), (Text(Stats, "txtAttackPrev"), Text(Stats, "txtAttackNext")));
    }

    /// <summary>
    /// With 1000 talents, nine attack upgrades spend 18 (1000 → 982) and leave the stat at level 10
    /// with the next step costing 4. After 506 talents in all (1000 → 494), every stat reads MAX as
    /// its next value, and the price line, last set by lucky, reads MAX too.
    /// </summary>
    [Fact]
    public void TalentCostsRiseWithTheLevelUpToEachCap()
    {
        (PlayerCharacter.Attack, PlayerCharacter.Defense, PlayerCharacter.Intellect, PlayerCharacter.Lucky) = (3, 0.15f, 5, 15);
        PlayerTalants.CountTalant = 1000;
        LoadSheet();
        Tap("ButtonSpecific");
        // Taps the named stat button the given number of times, with one frame after each tap.
        void Upgrade(string stat, int times) => Tap(string.Join(" ", Enumerable.Repeat(stat + "Button", times)));
        Upgrade("attack", 9);
        Assert.Equal(("10 уровень", "4", "982"), (Text(Stats, "txtLevelCharacter"), Text(Stats, "txtLevelCharacterPrice"), Text(Stats, "txtTalant")));
        Assert.Equal(("15", "18"), (Text(Stats, "txtAttackPrev"), Text(Stats, "txtAttackNext")));
        Upgrade("attack", 31);
        Upgrade("defence", 25);
        Upgrade("intellect", 6);
        Upgrade("lucky", 15);
        Assert.Equal("494", Text(Stats, "txtTalant"));
        Assert.Equal(new[] { "123", "80%", "10", "85%" }, new[] { "Attack", "Defence", "Intellect", "Lucky" }.Select(n => Text(Stats, $"txt{n}Prev")));
        Assert.All(new[] { "Attack", "Defence", "Intellect", "Lucky" }, n => Assert.Equal("MAX", Text(Stats, $"txt{n}Next")));
        Assert.Equal("MAX", Text(Stats, "txtLevelCharacterPrice"));
    }

    /// <summary>
    /// Entering a row shows the shared help canvas with that stat's title, and leaving hides it.
    /// TextQuit takes the hover colour on enter and returns to white on exit.
    /// </summary>
    [Fact]
    public void HoverShowsTheHelpCanvasAndTintsTheText()
    {
        LoadSheet();
        Tap("ButtonSpecific");
        EngineHost.Enter(Obj("RowLucky"));
        Assert.True(Obj("CanvasHelp").activeSelf);
        Assert.Equal("Удача", Text(Stats, "txtTypeCharacter"));
        EngineHost.Exit(Obj("RowLucky"));
        Assert.False(Obj("CanvasHelp").activeSelf);

        EngineHost.Enter(Obj("TextQuit"));
        Assert.Equal(new Color32(78, 181, 243, 255), Obj("TextQuit").GetComponent<TMPro.TextMeshProUGUI>().color);
        EngineHost.Exit(Obj("TextQuit"));
        Assert.Equal(Color.white, Obj("TextQuit").GetComponent<TMPro.TextMeshProUGUI>().color);
    }

    /// <summary>
    /// The tint of a node that can be unlocked now, taken from Color_UI so the tests follow its
    /// value.
    /// </summary>
    private static readonly Color Grey = Color_UI.ColorSkillsCanUnlocked;
    private static string Help => Text(One<ToolTipManager>(), "txtHelpSkills");

    /// <summary>
    /// With one skill point and 30 max health, MaxHP_1 has no unmet prerequisite and is grey, while
    /// MaxHP_2 is locked, as its red line and the tooltip status show.
    /// </summary>
    [Fact]
    public void SkillTreesColourNodesAndUnlockWithEachRefusal()
    {
        (PlayerCharacter.HealthMax, PlayerSkills.SkillsCount) = (30, 1);
        LoadSheet();
        Tap("ButtonSkills ButtonCommon");
        Assert.Equal(Grey, Tint(Obj("MaxHP_1")));
        Assert.Equal(Color.red, Tint(Obj("MaxHP_2").transform.Find("ImageLine0").gameObject));
        EngineHost.Enter(Obj("MaxHP_2"));
        Assert.Equal(("Навык MaxHP_2", "Заблокирован"), (Text(One<ToolTipManager>(), "txtNameSkills"), Text(One<ToolTipManager>(), "txtStatusSkills")));
        Tap("MaxHP_2");
        Assert.Equal("Навык заблокирован!\n\rРазблокируйте предыдущие навыки!", Help);

        // Unlocking MaxHP_1 raises max health from 30 to 80, fills current health to 80, spends
        // the one point, turns MaxHP_1 white and makes MaxHP_2 unlockable (grey). The next two
        // taps show the already-unlocked and no-points messages instead.
        Tap("MaxHP_1");
        Assert.Equal((80f, 80f), (PlayerCharacter.HealthMax, PlayerCharacter.Health));
        Assert.Equal(("Разблокирован", "0"), (Text(One<ToolTipManager>(), "txtStatusSkills"), Text(One<TreeCommonSkills>(), "skillsPoint")));
        Assert.Equal((Color.white, Grey), (Tint(Obj("MaxHP_1")), Tint(Obj("MaxHP_2"))));
        Tap("MaxHP_1");
        Assert.Equal("Навык уже разблокирован!", Help);
        Tap("MaxHP_2");
        Assert.Equal("Не хватает очков навыков!", Help);

        // The monster tree is coloured by the same rules: its first node is grey and a later one
        // red.
        Tap("ButtonMonster");
        Assert.Equal((Grey, Color.red), (Tint(Obj("MonsterBoost")), Tint(Obj("MonsterWeakeningAttack"))));
    }

    /// <summary>
    /// With 100 points, the second line of SelfHealingMax, found under CanvasImage, stays red while
    /// its prerequisites are missing, turns grey once they are all unlocked, and turns white after
    /// SelfHealing, DoubleAttack and Defense; the SelfHealingMax node itself stays red throughout.
    /// </summary>
    [Fact]
    public void SkillsOpenOnlyWhenEveryPrerequisiteIsUnlocked()
    {
        (PlayerCharacter.HealthMax, PlayerSkills.SkillsCount) = (30, 100);
        LoadSheet();
        Tap("ButtonSkills ButtonCommon MaxHP_1 MaxHP_2 MaxHPAttack_1");
        var line = Obj("SelfHealingMax").transform.Find("CanvasImage/ImageLine0").gameObject;
        Assert.Equal((Color.red, Color.red), (Tint(Obj("SelfHealing")), Tint(line)));
        Tap("MaxHPAttack_2 Time_1 Koef_1 Time_2 Koef_2 Speed_1 Intellect_1 Speed_2 Intellect_2");
        Assert.Equal((Grey, Grey, Color.red), (Tint(Obj("SelfHealing")), Tint(line), Tint(Obj("SelfHealingMax"))));
        Tap("SelfHealing DoubleAttack Defense");
        Assert.Equal((Color.white, Grey, Color.red), (Tint(line), Tint(Obj("TripleAttack")), Tint(Obj("UltiMaximum"))));
        // Fifteen unlocks at one point each bring 100 down to 85, and the health skills among them
        // raise max health from 30 to 180.
        Assert.Equal((180f, "85"), (PlayerCharacter.HealthMax, Text(One<TreeCommonSkills>(), "skillsPoint")));
        // Defense is already unlocked, so a second TryUnlockSkill is refused and no points are
        // spent.
        Assert.False(new PlayerSkills().TryUnlockSkill(PlayerSkills.SkillType.Defense, 5));
        Assert.Equal(85, PlayerSkills.SkillsCount);
    }

    private static TreeMagicSkills Magic => One<TreeMagicSkills>();
    /// <summary>
    /// Reads a button's own label child, because Obj("Text") would only return the first button's
    /// label.
    /// </summary>
    private static string Label(string button) => Obj(button).transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>().text;
    /// <summary>
    /// Null when the spell has no slot badge; otherwise the badge sprite, named after the slot
    /// number.
    /// </summary>
    private static Sprite Badge(string spell) => Obj(spell).transform.Find("ImageNumberSlot")?.GetComponent<Image>().sprite;
    /// <summary>
    /// Selects the spell, then presses buttonUse, which equips the spell or takes it off.
    /// </summary>
    private static void Use(string spell) => Tap(spell + " buttonUse");

    /// <summary>
    /// Level 2 with 15 money. Tapping Fireball opens the info panel with its values and the sprite
    /// named by the scene builder, and equipping before buying leaves slot1 at None. Buying costs
    /// 10 (15 → 5), relabels the buy button and whitens the node; the first buttonUse gives it the
    /// number1 badge and relabels the use button, and the second takes it off and removes the
    /// badge.
    /// </summary>
    [Fact]
    public void SpellCardBuyingAndEquippingWithANumberBadge()
    {
        (PlayerCharacter.Level, PlayerCharacter.Money) = (2, 15);
        LoadSheet();
        Tap("ButtonSkills ButtonMagic");
        Assert.Equal(Color_UI.ColorMagicSlotIsNotOccupied, Tint(Obj("Fireball")));
        Tap("Fireball");
        Assert.True(Obj("canvasMagicInfo").activeSelf);
        Assert.Equal(("Огненный шар", "3", "20", "3", "10"), (Text(Magic, "magicName"), Text(Magic, "magicLevel"), Text(Magic, "magicReqirement"), Text(Magic, "magicRollback"), Text(Magic, "magicPrice")));
        Assert.Equal("Fireball", ((Image)Field(Magic, "imageMagic")).sprite.name);
        Assert.Equal("AttackProc", Obj("DamageIcons").transform.GetChild(0).GetComponent<Image>().sprite.name);
        Assert.Equal(("Купить", "Надеть"), (Label("buttonPrice"), Label("buttonUse")));
        Tap("buttonUse");
        Assert.Equal(PlayerMagic.MagicType.None, PlayerMagic.slot1);

        Tap("buttonPrice");
        Assert.Equal((5, "Куплено", Color.white), (PlayerCharacter.Money, Label("buttonPrice"), Tint(Obj("Fireball"))));
        Tap("buttonUse");
        Assert.Equal(("Первый слот занят!", "Снять", "number1"), (Text(Magic, "magicDebug"), Label("buttonUse"), Badge("Fireball").name));
        Tap("buttonUse");
        Assert.Equal(("Предмет снят", "Надеть", null), (Text(Magic, "magicDebug"), Label("buttonUse"), Badge("Fireball")));
    }

    /// <summary>
    /// Level 2 with 46 money. Lighthing is refused first because the spell before it isn't bought,
    /// then, once Fireball is bought, for the player's level. The money runs out at LoversSun,
    /// after the other four purchases.
    /// </summary>
    [Fact]
    public void SpellsAreBoughtByTheRulesAndFillThreeSlots()
    {
        (PlayerCharacter.Level, PlayerCharacter.Money) = (2, 46);
        LoadSheet();
        Tap("ButtonSkills ButtonMagic Lighthing buttonPrice");
        Assert.Equal(("Разблокируйте, предыдущую магию!", "Купить"), (Text(Magic, "magicDebug"), Label("buttonPrice")));
        Tap("Fireball buttonPrice Lighthing buttonPrice");
        Assert.Equal("Недостаточный уровень!", Text(Magic, "magicDebug"));
        Tap("Health1 buttonPrice DefenceIron buttonPrice AbsoluteZero buttonPrice LoversSun buttonPrice");
        Assert.Equal(("Недостаточно средств", 0), (Text(Magic, "magicDebug"), PlayerCharacter.Money));

        // Four equips for three slots: the first three get badges number1 to number3, and the
        // fourth is refused and keeps the equip label.
        foreach (var spell in new[] { "Fireball", "Health1", "DefenceIron", "AbsoluteZero" }) Use(spell);
        Assert.Equal(("Нет свободного слота", "Надеть"), (Text(Magic, "magicDebug"), Label("buttonUse")));
        Assert.Equal(new[] { "number1", "number2", "number3" }, new[] { "Fireball", "Health1", "DefenceIron" }.Select(s => Badge(s).name));
        // Taking Health1 off frees slot 2, so AbsoluteZero goes there and gets number2 while
        // Health1 loses its badge.
        Use("Health1");
        Use("AbsoluteZero");
        Assert.Equal(("Второй слот занят!", "number2", null), (Text(Magic, "magicDebug"), Badge("AbsoluteZero").name, Badge("Health1")));
    }

}
