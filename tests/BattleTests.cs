using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static BattleScene;

public class BattleTests : GameTest
{
    private static void Press(params KeyCode[] keys)
    {
        foreach (var key in keys)
        {
            EngineHost.PressKey(key);
            EngineHost.RunFrame();
        }
    }

    private static void Click(string name) => EngineHost.Click(GameObject.Find(name));

    [Fact]
    public void B1_BonusTables_AttackAndDefenceRoundsAddTheirTableUpToIntellectPlusOneRounds()
    {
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
        Assert.Equal("- 3.15 xp", Seen[0]);
        Assert.Equal("0%", Shown("txtRatio"));

        Click("ButtonDefense+");
        Press(Letters());
        Press(Letters());
        Assert.Equal("0.3%", Shown("txtRatio"));
        EngineHost.RunFrames(760);
        Assert.Equal("0.3%", Shown("txtDefense"));
    }

    [Fact]
    public void B1_LettersGiveABonusRoundAWrongKeyPausesAndTheTimeOutPlaysBothTurns()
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
        Press(keys[0], KeyCode.Alpha1, keys[1]);
        Assert.Equal(Color_UI.ColorGameBackKeyboardActive, GameObject.Find("keyboard1Image").GetComponent<Image>().color);
        Assert.Equal(Color_UI.ColorGameBackKeyboard, GameObject.Find("keyboard2Image").GetComponent<Image>().color);
        EngineHost.RunFrames(11);
        Press(keys.Skip(1).ToArray());
        Assert.Equal("1", Shown("txtKoefCount"));
        Assert.Equal("2%", Shown("txtRatio"));
        Assert.Equal(Color_UI.ColorGameBackKeyboard, GameObject.Find("keyboard2Image").GetComponent<Image>().color);

        EngineHost.RunFrames(740);
        Assert.Equal("- 3.06 xp", Seen[0]);
        Assert.Equal("57", Shown("txtHPEnemy"));
        Assert.StartsWith("- 2", Seen[1]);
        Assert.Equal("28", Shown("txtHP"));
        Assert.Equal("11", Shown("txtMana"));
        Assert.Equal("15", Shown("txtTime"));
        Assert.True(GameObject.Find("ButtonAttack").GetComponent<Button>().interactable);
    }
}
