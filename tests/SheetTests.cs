using Assets.Characters.Player;
using UnityEngine;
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
