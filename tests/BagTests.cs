using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BagTests : GameTest
{
    private PlayerController hero;
    private InventoryPlayer inv;
    private ZoneItem zone;

    /// <summary>The world with the bag side (and what extra adds), started.</summary>
    private void Start(Action extra = null)
    {
        EngineHost.RegisterScene(() =>
        {
            (hero, inv, zone, _) = WorldBag.World();
            extra?.Invoke();
        });
        EngineHost.LoadScene(0);
        EngineHost.RunFrame();
    }

    private static ItemInfo Item(int id) => Resources.LoadAll<ItemInfo>("Item")[id];

    private void Shows(int cell, int item, string count)
    {
        Assert.Equal(Item(item).Img, WorldBag.Sprite(WorldBag.Cell(inv, cell)));
        Assert.Equal(count, WorldBag.Count(WorldBag.Cell(inv, cell)));
    }

    [Fact]
    public void W10_TheBagShowsTheInventoryAssetIn28Cells()
    {
        Start();
        EngineHost.PressKey(KeyCode.I);
        EngineHost.RunFrame();
        Assert.True(WorldBag.Panel(inv).activeSelf);
        Assert.Equal(28, inv.InventoryMainObject.transform.childCount);
        Shows(0, 1, "15");
        Shows(1, 4, "2");
        Shows(2, 6, "");
        Shows(3, 2, "10");
        Shows(4, 1, "8");
        for (int n = 5; n < 28; n++) Shows(n, 0, "");
    }
}
