using Assets.Characters.Player;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SheetTests : SheetScene
{
    [Fact]
    public void C1_TabsShowTheStatsOrSkillsCanvasAndCloseAll()
    {
        LoadSheet();
        Tap(Obj("ButtonSpecific"));
        Assert.True(Obj("CanvasSpecific").activeSelf);
        Assert.Equal(Color.green, Tint(Obj("ButtonSpecific")));

        Tap(Obj("ButtonSkills"));
        Assert.False(Obj("CanvasSpecific").activeSelf);
        Assert.Equal(Color.white, Tint(Obj("ButtonSpecific")));
        Assert.Equal(Color.green, Tint(Obj("ButtonSkills")));
        Tap(Obj("ButtonCommon"));
        EngineHost.Enter(Obj("MaxHP_1"));
        Assert.True(Obj("ToolTip").activeSelf);

        Tap(Obj("ButtonSkills"));
        Assert.False(Obj("CanvasSkills").activeSelf);
        Assert.False(Obj("ToolTip").activeSelf);
        Assert.False(Obj("CommonTree").activeSelf);
    }
}

public class SheetStatsTests : SheetScene
{
    private static SpecificationsInterface Stats => One<SpecificationsInterface>();

    [Fact]
    public void C2_StatsUpgradeAWorkingCopyThatResetDropsAndEnterCommits()
    {
        (PlayerCharacter.Attack, PlayerCharacter.Defense, PlayerCharacter.Mana, PlayerCharacter.ManaMax) = (3, 0.15f, 10, 15);
        (PlayerCharacter.Intellect, PlayerCharacter.Lucky, PlayerTalants.CountTalant) = (5, 15, 4);
        LoadSheet();
        Tap(Obj("ButtonSpecific"));
        Assert.Equal("4", Text(Stats, "txtTalant"));
        Assert.Equal(new[] { "3", "4", "15%", "16%", "10", "15", "5", "6", "15%", "20%" }, new[] { "Attack", "Defence", "Mana", "Intellect", "Lucky" }
            .SelectMany(n => new[] { Text(Stats, $"txt{n}Prev"), Text(Stats, $"txt{n}Next") }));
        EngineHost.Enter(Obj("RowMana"));
        Assert.Equal(("1 уровень", "3", "Мана"), (Text(Stats, "txtLevelCharacter"), Text(Stats, "txtLevelCharacterPrice"), Text(Stats, "txtTypeCharacter")));
        Assert.StartsWith("Мана - ", Text(Stats, "txtDescriptionCharacter"));

        Tap(Obj("manaButton"));
        Assert.Equal(("1", "15", "MAX"), (Text(Stats, "txtTalant"), Text(Stats, "txtManaPrev"), Text(Stats, "txtManaNext")));
        Assert.False(Obj("manaButton").GetComponent<Button>().interactable);
        Assert.Equal(Color.white, Tint(Obj("attackButton")));
        Assert.Equal(Color.red, Tint(Obj("intellectButton")));
        Tap(Obj("intellectButton"));
        Assert.Equal(("1", "5"), (Text(Stats, "txtTalant"), Text(Stats, "txtIntellectPrev")));

        Tap(Obj("ButtonReset"));
        Assert.Equal(("4", "10", "15"), (Text(Stats, "txtTalant"), Text(Stats, "txtManaPrev"), Text(Stats, "txtManaNext")));
        Assert.True(Obj("manaButton").GetComponent<Button>().interactable);
        Tap(Obj("attackButton"));
        Assert.Equal(3, PlayerCharacter.Attack);
        Tap(Obj("ButtonEnter"));
        Assert.Equal((4f, 10, 3), (PlayerCharacter.Attack, PlayerCharacter.Mana, PlayerTalants.CountTalant));
        Assert.Equal(("4", "5"), (Text(Stats, "txtAttackPrev"), Text(Stats, "txtAttackNext")));
    }

    [Fact]
    public void C2_TalentCostsRiseWithTheLevelUpToEachCap()
    {
        (PlayerCharacter.Attack, PlayerCharacter.Defense, PlayerCharacter.Intellect, PlayerCharacter.Lucky) = (3, 0.15f, 5, 15);
        PlayerTalants.CountTalant = 1000;
        LoadSheet();
        Tap(Obj("ButtonSpecific"));
        void Upgrade(string stat, int times) { for (int i = 0; i < times; i++) Tap(Obj(stat + "Button")); }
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

    [Fact]
    public void C5_HoverShowsTheHelpCanvasAndTintsTheText()
    {
        LoadSheet();
        Tap(Obj("ButtonSpecific"));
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
}
