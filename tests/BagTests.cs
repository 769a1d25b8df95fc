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
        WorldHero.Scenes(() =>
        {
            (hero, inv, zone, _) = WorldBag.World();
            extra?.Invoke();
        });
        EngineHost.LoadScene(1);
        EngineHost.RunFrame();
    }

    private static ItemInfo Item(int id) => Resources.LoadAll<ItemInfo>("Item")[id];

    private void Shows(int cell, int item, string count)
    {
        Assert.Equal(Item(item).Img, WorldBag.Sprite(WorldBag.Cell(inv, cell)));
        Assert.Equal(count, WorldBag.Count(WorldBag.Cell(inv, cell)));
    }

    private static void Press(KeyCode key)
    {
        EngineHost.PressKey(key);
        EngineHost.RunFrame();
    }

    private static void Walk(float x, int frames)
    {
        PlayerCharacter.Speed = 5;
        EngineHost.SetAxis("Horizontal", x);
        EngineHost.RunFrames(frames);
        EngineHost.SetAxis("Horizontal", 0);
    }

    private static ItemInventoryInfo Saved(int cell) => Resources.Load<Inventory>("Inventory").InventoryList[cell];


    [Fact]
    public void TheBagShowsTheInventoryAssetIn28CellsAndMovesSwapsMergesAndDescribesItems()
    {
        Start();
        Press(KeyCode.I);
        Assert.True(WorldBag.Panel(inv).activeSelf);
        Assert.Equal(28, inv.InventoryMainObject.transform.childCount);
        Shows(0, 1, "15");
        Shows(1, 4, "2");
        Shows(2, 6, "");
        Shows(3, 2, "10");
        Shows(4, 1, "8");
        for (int n = 5; n < 28; n++) Shows(n, 0, "");

        EngineHost.Click(WorldBag.Cell(inv, 4));
        Assert.True(inv.movingObject.gameObject.activeSelf);
        Assert.Equal(Item(1).Img, inv.movingObject.GetComponent<Image>().sprite);
        Shows(4, 0, "");
        EngineHost.SetMouse(new Vector3(100, 50));
        EngineHost.RunFrame();
        Assert.Equal(new Vector3(100, 50), inv.movingObject.position);
        EngineHost.Click(WorldBag.Cell(inv, 0));
        Assert.False(inv.movingObject.gameObject.activeSelf);
        Shows(0, 1, "20");
        Shows(4, 1, "3");
        EngineHost.Click(WorldBag.Cell(inv, 1));
        EngineHost.Click(WorldBag.Cell(inv, 2));
        EngineHost.RunFrame();
        Shows(1, 6, "");
        Shows(2, 4, "2");
        Assert.Equal((20, 3, 6), (Saved(0).Count, Saved(4).Count, Saved(1).IdInventory));

        EngineHost.Enter(WorldBag.Cell(inv, 2));
        Assert.True(GameObject.Find("ItemInfo").activeSelf);
        Assert.Equal(new[] { "Зелье здоровья", "Красное зелье в стеклянном флаконе. Быстро затягивает раны.", "30", "5", "Восстанавливает 30% здоровья" },
            new[] { "textItemName", "textDesc", "textPrice", "textMaxCount", "textHelp" }.Select(Shown));
        EngineHost.Exit(WorldBag.Cell(inv, 2));
        Assert.Null(GameObject.Find("ItemInfo"));
    }

    /// <summary>20 herbs on top of 15 and 8: the 3 that the stacks cannot take go to the first
    /// empty cell, shown and saved.</summary>
    [Fact]
    public void StackingSavesTheRemainderInTheFirstEmptyCell()
    {
        Start();
        Press(KeyCode.I);
        inv.SearchForSameItem(Item(1), 20);
        EngineHost.RunFrame();
        Shows(4, 1, "20");
        Shows(5, 1, "3");
        Assert.Equal((1, 3), (Saved(5).IdInventory, Saved(5).Count));
    }

    [Fact]
    public void AnItemOnTheGroundShowsItsSpriteCountAndName()
    {
        Start();
        var herbs = ItemWorld.SpawnItemWorld(new Vector3(5, 1), Item(1), 3);
        Assert.Equal(Item(1).Img, herbs.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal("3", herbs.transform.Find("Text").GetComponent<TextMeshPro>().text);
        Assert.Equal("Лечебная трава|3", herbs.name);
        Assert.Equal(new Vector3(5, 1), herbs.transform.position);
        Assert.Equal(new Vector3(0.2f, 0.2f, 1), herbs.transform.localScale);
        Assert.Same(ItemAssets.Instance.itemWorldMir, herbs.transform.parent);
        var sword = ItemWorld.SpawnItemWorld(new Vector3(5, 1), Item(6), 3);
        Assert.Equal("", sword.transform.Find("Text").GetComponent<TextMeshPro>().text);
        Assert.Equal(new Vector3(0.5f, 0.5f, 1), sword.transform.localScale);
        Assert.Equal("", ItemWorld.SpawnItemWorld(new Vector3(5, 1), Item(1), 1).GetText());
        Assert.Null(ItemWorld.SpawnItemWorld(new Vector3(5, 1), Item(1), 0));
    }

    [Fact]
    public void NearbyItemsAreListedScrolledAndPickedUpWithF()
    {
        Start();
        ItemWorld.SpawnItemWorld(new Vector3(3, 0), Item(2), 1);
        ItemWorld.SpawnItemWorld(new Vector3(0.3f, 0), Item(1), 3);
        var potions = ItemWorld.SpawnItemWorld(new Vector3(0, 0.3f), Item(5), 2);
        EngineHost.RunFrame();
        var rows = GameObject.FindGameObjectsWithTag("ItemsEnter");
        Assert.Equal(2, rows.Length);
        Assert.Equal(new[] { "3", "Лечебная трава", "0", "2", "Зелье маны", "1" },
            rows.SelectMany(r => new[] { "TextItem", "TextItemName", "N" }.Select(n => r.transform.Find(n).GetComponent<TextMeshProUGUI>().text)));
        Assert.Equal(Item(5).Img, rows[1].transform.Find("ImageItem").GetComponent<Image>().sprite);
        Color Back(int row) => rows[row].transform.Find("ImageBack").GetComponent<Image>().color;
        Assert.Equal(Color_UI.ColorItemInfoActive, Back(0));
        Assert.Equal(Color_UI.ColorItemInfoNotActive, Back(1));

        EngineHost.Scroll(GameObject.Find("ItemWorldEnter"), new Vector2(0, -1));
        EngineHost.Scroll(GameObject.Find("ItemWorldEnter"), new Vector2(0, -1));
        Assert.Equal(Color_UI.ColorItemInfoNotActive, Back(0));
        Assert.Equal(Color_UI.ColorItemInfoActive, Back(1));
        Assert.Equal(40, GameObject.Find("Content").transform.localPosition.y);

        Press(KeyCode.F);
        EngineHost.RunFrame();
        Shows(0, 1, "20");
        Shows(4, 1, "3");
        Shows(5, 5, "2");
        Assert.Equal((5, 2), (Saved(5).IdInventory, Saved(5).Count));
        Assert.Single(GameObject.FindGameObjectsWithTag("ItemsEnter"));
        Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("ItemsWorld"), o => o == potions.gameObject);
        Press(KeyCode.F);
        Shows(6, 1, "3");
        EngineHost.RunFrame();
        Assert.False(zone.isItemWorldEnter());
    }

    [Fact]
    public void WithTheBagFullTheItemStaysAndTheLackOfRoomIsLogged()
    {
        foreach (var cell in Resources.Load<Inventory>("Inventory").InventoryList)
        {
            (cell.IdInventory, cell.Count, cell.ItemObject) = (6, 1, Item(6));
        }
        Start();
        ItemWorld.SpawnItemWorld(new Vector3(0.3f, 0), Item(1), 3);
        EngineHost.RunFrame();
        var log = new System.IO.StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        Press(KeyCode.F);
        EngineHost.RunFrame();
        Console.SetOut(console);
        Assert.Contains("Не хватает места!!!", log.ToString());
        Assert.Single(GameObject.FindGameObjectsWithTag("ItemsWorld"));
        Assert.True(zone.isItemWorldEnter());
    }

    [Fact]
    public void KeysIMAndEndAct_NoneWhileTheHeroLevelsUp()
    {
        LevelView view = null;
        Start(() => view = WorldHero.LevelView(hero));
        var map = GameObject.Find("MiniMap");
        Press(KeyCode.I);
        Assert.True(WorldBag.Panel(inv).activeSelf);
        Assert.Equal(0, Time.timeScale);
        Press(KeyCode.I);
        Assert.False(WorldBag.Panel(inv).activeSelf);
        Assert.Equal(1, Time.timeScale);
        Press(KeyCode.M);
        Assert.False(map.activeSelf);

        view.ClickButtonExp(50);
        while (!hero.isLevelUp) EngineHost.RunFrame();
        foreach (var key in new[] { KeyCode.I, KeyCode.M, KeyCode.End }) Press(key);
        Assert.False(WorldBag.Panel(inv).activeSelf);
        Assert.False(map.activeSelf);
        Assert.False(Application.isQuit);

        while (hero.isLevelUp) EngineHost.RunFrame();
        Press(KeyCode.M);
        Assert.True(map.activeSelf);
        Press(KeyCode.End);
        Assert.True(Application.isQuit);
    }

    /// <summary>Walking back from the farther of two chests hides the E icon while the hero still
    /// stands at the nearer, whose E then opens nothing and leaves time running.</summary>
    [Fact]
    public void EWithTheIconHiddenLeavesTimeRunning()
    {
        Start(() =>
        {
            WorldBag.Chest("Chest1", new Vector3(1.5f, 0), inv);
            WorldBag.Chest("Chest1", new Vector3(3.05f, 0), inv).GetComponent<CircleCollider2D>().radius = 1;
        });
        Walk(1, 20);
        Walk(-1, 5);
        Assert.False(inv.InterfaceIconE.activeSelf);
        Press(KeyCode.E);
        Assert.Equal(1, Time.timeScale);
    }

    /// <summary>Leaving writes the bag back from the chest's list; a list shorter than the bag
    /// fills the entries it has and leaves the rest.</summary>
    [Fact]
    public void TheBagFillsFromAShorterListAsFarAsItGoes()
    {
        var bag = Resources.Load<Inventory>("Inventory");
        var chest = Resources.LoadAll<ItemInventoryList>("Item/ItemInventory")[1].ItemInventoryLists;
        var ninth = bag.InventoryList[8];
        bag.FillingInventory(chest);
        Assert.Equal(chest, bag.InventoryList.Take(8));
        Assert.Same(ninth, bag.InventoryList[8]);
    }

    [Fact]
    public void TheChestOpensWithEClosesAndLeavingWritesTheBagBack()
    {
        IntChest chest = null;
        Start(() => chest = WorldBag.Chest("Chest1", new Vector3(1.5f, 0), inv));
        Walk(1, 10);
        Assert.True(inv.InterfaceIconE.activeSelf);
        Assert.False(inv.InterfaceIconI.activeSelf);
        Shows(0, 1, "15");
        Shows(20, 5, "3");
        Shows(22, 3, "");
        Shows(25, 2, "4");

        Press(KeyCode.E);
        Assert.True(WorldBag.Panel(inv).activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(2, chest.GetComponent<Animator>().GetInteger("Chest"));
        EngineHost.Click(WorldBag.Cell(inv, 22));
        EngineHost.Click(WorldBag.Cell(inv, 5));
        Shows(5, 3, "");
        Shows(22, 0, "");
        EngineHost.Click(GameObject.Find("CloseChest"));
        Assert.False(WorldBag.Panel(inv).activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, chest.GetComponent<Animator>().GetInteger("Chest"));

        Walk(-1, 10);
        Assert.True(inv.InterfaceIconI.activeSelf);
        Assert.False(inv.InterfaceIconE.activeSelf);
        Assert.Equal((3, 1), (Saved(5).IdInventory, Saved(5).Count));
        var chestCells = Resources.LoadAll<ItemInventoryList>("Item/ItemInventory")[1].ItemInventoryLists;
        Assert.Equal(8, chestCells.Count);
        Assert.Equal(0, chestCells[2].IdInventory);

        var left = chestCells.Select(c => (c.IdInventory, c.Count)).ToList();
        ItemWorld.SpawnItemWorld(hero.transform.position, Item(5), 2);
        EngineHost.RunFrame();
        Press(KeyCode.F);
        Assert.Contains(Resources.Load<Inventory>("Inventory").InventoryList, c => (c.IdInventory, c.Count) == (5, 2));
        Assert.Equal(left, chestCells.Select(c => (c.IdInventory, c.Count)));
    }
}
