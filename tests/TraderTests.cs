/*
 * Tests the trader screen end to end. OpenTrader loads the shared world with the bag, adds the
 * trader built by Trader, walks the hero right into the trader's trigger and presses G. Trade
 * cells, the deal-row template and the exchange button are wired through Wire, and the fields keep
 * references that the tests read later. A test moves items by clicking a bag cell and then a trade
 * cell, picks a deal row, presses exchange, and checks bag cells through Shows and the listed
 * offers through Rows, which flattens each row to one string. Some tests first change item or
 * recipe assets loaded through Resources.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TraderTests : GameTest
{
    /// <summary>
    /// Set by Trader while the scene is built and read by the tests afterwards; each OpenTrader
    /// call replaces them.
    /// </summary>
    private ChangeTraderDeal deal;
    private GameObject screen, content;
    /// <summary>
    /// Index i is trade cell i: its item image and the count text under it.
    /// </summary>
    private readonly Image[] cells = new Image[3];
    private readonly TextMeshProUGUI[] counts = new TextMeshProUGUI[3];
    private Button exchange;

    private static T Add<T>(string name, Transform parent) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();

    /// <summary>
    /// Takes name-value pairs; an odd count runs past the end of the array, and a name that isn't a
    /// string fails the cast.
    /// </summary>
    private static void Wire(Object target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2) EngineHost.SetField(target, (string)fields[i], fields[i + 1]);
    }

    /// <summary>The trader (trigger at x 1.5) and its trade screen "CanvasEnterTrader" (three
    /// cells, the deal rows' template, the exchange button), wired to the bag and the keys.</summary>
    private void Trader(InventoryPlayer bag, Keyboard keys)
    {
        // The first item's image is the empty-cell picture, so Img(0) in a cell or bag cell means
        // it holds nothing.
        var empty = Resources.LoadAll<ItemInfo>("Item")[0].Img;
        var center = Add<TraderCenterExchange>("Trader", null);
        // The trigger sits at x 1.5, to the hero's right, where the walk in OpenTrader ends.
        center.transform.position = new Vector3(1.5f, 0, 0);
        center.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
        screen = Make("CanvasEnterTrader", null, typeof(Canvas));
        deal = Add<ChangeTraderDeal>("Exchange", screen.transform);
        var drops = new List<TriggerDropTrader>();
        for (int i = 0; i < 3; i++)
        {
            // Each trade cell is an Image inside its own CellSecondary frame; the frame stays
            // active and findable while the inner image is hidden, and one test checks the frame's
            // colour.
            cells[i] = Add<Image>("ImageCellSecondary" + i, Add<Image>("CellSecondary" + i, deal.transform).transform);
            cells[i].sprite = empty;
            counts[i] = Add<TextMeshProUGUI>("TextCellSecondary" + i, cells[i].transform);
            var drop = cells[i].gameObject.AddComponent<TriggerDropTrader>();
            // Every drop cell shares the bag's moving object and empty sprite, so a drop can take
            // the item the bag has picked up.
            Wire(drop, "movingObject", bag.movingObject.gameObject, "textCell", counts[i], "cellEmpty", empty, "inventoryPlayer", bag);
            drops.Add(drop);
        }
        content = Make("Content", screen.transform);
        // The row template sits under an inactive parent, so only the copies made into Content are
        // listed by Rows.
        var hidden = Make("Templates", screen.transform);
        hidden.SetActive(false);
        var row = Add<Image>("ImageOne", hidden.transform);
        row.tag = "itemsMainTrader";
        var inner = Add<Image>("ImageOne2", row.transform);
        var give = Add<Image>("ImageCellSecondary0", Make("CellSecondary0", inner.transform).transform);
        var button = Make("ButtonResult", inner.transform, typeof(Button), typeof(TriggerClickTraderLIst));
        var get = Add<Image>("ImageCellResult", Make("CellResult", inner.transform).transform);
        var getText = Add<TextMeshProUGUI>("TextCellResult", get.transform);
        var buttonText = Add<TextMeshProUGUI>("buttonText", button.transform);
        // The row's button holds the deal and its own result image and text, so clicking it picks
        // that row.
        Wire(button.GetComponent<TriggerClickTraderLIst>(), "imageResult", get, "textResultText", getText, "changeTraderDeal", deal);
        var result = Add<Image>("ImageResultExchange", screen.transform);
        exchange = Add<Button>("ButtonExchange", screen.transform);
        exchange.onClick.AddPersistentListener(deal.TraderChangePointClick);
        // The deal gets the template parts by field name: imageOne is the whole row, imageOne2 its
        // inner image, and the rest are the cells and texts inside it, plus Content and the three
        // drop cells.
        Wire(deal, "cellEmpty", empty, "kulta", Resources.Load<Sprite>("Sprites/Kulta"), "cellResultExchange", result,
            "cellResultTextExchange", Add<TextMeshProUGUI>("TextResultExchange", result.transform),
            "triggerDropTrader", drops, "Content", content, "scrollbar", Add<Scrollbar>("Scrollbar", screen.transform),
            "imageOne", row.gameObject, "imageOne2", inner, "cell0", give,
            "cell0Text", Add<TextMeshProUGUI>("TextCellSecondary0", give.transform), "cellResult", get,
            "cellResultText", getText, "buttonResult", button.GetComponent<Button>(), "buttonResultText", buttonText);
        // The screen starts hidden and opens only after the hero is in range and G is pressed.
        screen.SetActive(false);
        // The panels that the trader hides or moves on opening are made under the bag's canvas,
        // beside the bag.
        var canvas = bag.InventoryMainObject.transform.parent;
        Wire(center, "canvasEnterTrader", screen.GetComponent<Canvas>(), "inventory", keys.inventory.AddComponent<Canvas>(),
            "inventoryPanelBack", Make("InventoryPanelBack", canvas), "inventoryBack", Make("InventoryBack", canvas),
            "inventoryPath", new List<GameObject> { Make("InventoryPath", canvas) },
            "interfaceIconG", Add<Image>("IconG", canvas), "interfaceIconI", bag.InterfaceIconI.GetComponent<Image>(), "changeTraderDeal", deal);
        // The keyboard script is given the screen and the trader as well.
        keys.canvasEnterTrader = screen.GetComponent<Canvas>();
        keys.traderCenterExchange = center;
    }

    private InventoryPlayer inv;

    /// <summary>The world with the bag side and the trader, the hero walked into the trigger
    /// and G pressed.</summary>
    private void OpenTrader()
    {
        // The trader is added inside the scene that WorldHero registers; inv is kept from
        // WorldBag's world so the tests can read its cells.
        WorldHero.Scenes(() =>
        {
            var world = WorldBag.World();
            inv = world.inv;
            Trader(inv, world.keys);
        });
        EngineHost.LoadScene(1);
        // Ten frames of full right input at speed 5 bring the hero into the trigger; the input is
        // released before G so the hero stays there.
        PlayerCharacter.Speed = 5;
        EngineHost.SetAxis("Horizontal", 1);
        EngineHost.RunFrames(10);
        EngineHost.SetAxis("Horizontal", 0);
        // Two frames let the key press open the screen and the bag panel.
        EngineHost.PressKey(KeyCode.G);
        EngineHost.RunFrames(2);
    }

    /// <summary>
    /// Item images by index in the Item resources folder.
    /// </summary>
    private static Sprite Img(int id) => Resources.LoadAll<ItemInfo>("Item")[id].Img;

    /// <summary>
    /// Checks that bag cell n shows item id with the given count text, where "" means no count is
    /// shown.
    /// </summary>
    private void Shows(int n, int id, string count)
    {
        Assert.Equal(Img(id), WorldBag.Sprite(WorldBag.Cell(inv, n)));
        Assert.Equal(count, WorldBag.Count(WorldBag.Cell(inv, n)));
    }

    /// <summary>Picks bag cell n up and drops it on trade cell i.</summary>
    private void Drop(int n, int i)
    {
        // The first click picks the bag item up and the second drops it; if the trade cell already
        // holds an item, the two are swapped.
        EngineHost.Click(WorldBag.Cell(inv, n));
        EngineHost.Click(cells[i].gameObject);
        EngineHost.RunFrame();
    }

    /// <summary>
    /// Clicks the result button of the deal at that index in Content.
    /// </summary>
    private void ClickRow(int row) => EngineHost.Click(content.transform.GetChild(row).Find("ImageOne2/ButtonResult").gameObject);

    /// <summary>The deal rows shown: the given sprite's name, the amount asked, the result's
    /// sprite name and amount, and the row button's text.</summary>
    private List<string> Rows() => content.transform.Cast<Transform>().Select(r =>
        string.Join(" ", new[] { "ImageOne2/CellSecondary0/ImageCellSecondary0", "ImageOne2/CellSecondary0/ImageCellSecondary0/TextCellSecondary0",
            "ImageOne2/CellResult/ImageCellResult", "ImageOne2/CellResult/ImageCellResult/TextCellResult", "ImageOne2/ButtonResult/buttonText" }
            .Select(p => r.Find(p)).Select(t => t.GetComponent<Image>()?.sprite.name ?? t.GetComponent<TextMeshProUGUI>().text))).ToList();

    [Fact]
    public void HerbsTradedForAPotionThenSoldForMoney()
    {
        OpenTrader();
        Assert.Equal(Color_UI.ColorChangeTraderNonInvisible, GameObject.Find("IconG").GetComponent<Image>().color);
        Assert.Equal(Color_UI.ColorChangeTraderInvisible, GameObject.Find("IconI").GetComponent<Image>().color);
        Assert.Null(GameObject.Find("InventoryPath"));
        Assert.Equal(-300, GameObject.Find("InventoryBack").transform.localPosition.x);
        Assert.True(screen.activeSelf && WorldBag.Panel(inv).activeSelf);
        Assert.Equal(0, Time.timeScale);

        // The 15 herbs move from bag cell 0 into trade cell 0, leaving the bag cell empty. Three
        // offers appear: selling all 15 for 30 (already picked), 5 herbs for a health potion, and
        // 10 for a mana potion.
        Drop(0, 0);
        Assert.Equal(Img(1), cells[0].sprite);
        Assert.Equal("15", counts[0].text);
        Shows(0, 0, "");
        Assert.Equal(new[] { "Herb 15 Kulta 30 Выбрано", "Herb 5 HealthPotion  Выбрать", "Herb 10 ManaPotion  Выбрать" }, Rows());

        // Trading 5 of the 15 herbs leaves 10 in the cell, puts the potion in the emptied bag cell
        // 0, and recalculates the sale to 10 herbs for 20, still 2 each.
        ClickRow(1);
        EngineHost.Click(exchange.gameObject);
        EngineHost.RunFrame();
        Assert.Equal("10", counts[0].text);
        Shows(0, 4, "");
        Assert.Equal(new[] { "Herb 10 Kulta 20 Выбрать", "Herb 5 HealthPotion  Выбрано", "Herb 10 ManaPotion  Выбрать" }, Rows());

        // Selling the remaining 10 pays 20 and empties the cell, so no offers remain.
        ClickRow(0);
        EngineHost.Click(exchange.gameObject);
        EngineHost.RunFrame();
        Assert.Equal(20, PlayerCharacter.Money);
        Assert.Equal(Img(0), cells[0].sprite);
        Assert.Empty(Rows());

        // G closes the screen and the bag panel and sets timeScale back to 1; the potion stays in
        // the bag.
        EngineHost.PressKey(KeyCode.G);
        EngineHost.RunFrame();
        Assert.False(screen.activeSelf || WorldBag.Panel(inv).activeSelf);
        Assert.Equal(1, Time.timeScale);
        Shows(0, 4, "");
    }

    /// <summary>
    /// With eight herbs from bag cell 4, the sale offer is 8 for 16 and the 10-herb mana potion is
    /// marked unavailable; clicking that row changes nothing.
    /// </summary>
    [Fact]
    public void RecipeBlockedWhileShort_DropOnAFullCellSwaps_ClickTakesBack()
    {
        OpenTrader();
        Drop(4, 0);
        var rows = new[] { "Herb 8 Kulta 16 Выбрано", "Herb 5 HealthPotion  Выбрать", "Herb 10 ManaPotion  Недоступно" };
        Assert.Equal(rows, Rows());
        ClickRow(2);
        EngineHost.RunFrame();
        Assert.Equal(rows, Rows());

        // Dropping bag cell 3 onto the occupied cell swaps them: the cell holds 10 of item 2, the
        // 8 herbs go to bag cell 3, and the offers become that item's single sale of 10 for 50.
        Drop(3, 0);
        Assert.Equal(Img(2), cells[0].sprite);
        Assert.Equal("10", counts[0].text);
        Shows(3, 1, "8");
        Assert.Equal(new[] { "ManaCrystal 10 Kulta 50 Выбрано" }, Rows());

        // Clicking the cell takes its item back into bag cell 4, left empty by the first drop, and
        // clears the offers.
        EngineHost.Click(cells[0].gameObject);
        EngineHost.RunFrame();
        Assert.Equal(Img(0), cells[0].sprite);
        Shows(4, 2, "10");
        Assert.Empty(Rows());
    }

    /// <summary>
    /// With item 2 in cell 0, cell 1 is open and cell 2 is closed, its frame in the ActiveOff
    /// colour. Swapping item 6 in from bag cell 3 opens cell 2 as well and puts item 2 (count 10)
    /// back in bag cell 3.
    /// </summary>
    [Fact]
    public void ExchangeTypeOpensExtraCells_ClosingGivesTheirItemsBack()
    {
        OpenTrader();
        Drop(2, 0);
        Drop(1, 1);
        Drop(3, 0);
        Assert.Equal(Img(2), cells[0].sprite);
        Assert.True(cells[1].gameObject.activeSelf);
        Assert.False(cells[2].gameObject.activeSelf);
        Assert.Equal(Color_UI.ColorChangeTraderImageActiveOff, GameObject.Find("CellSecondary2").GetComponent<Image>().color);

        Drop(3, 0);
        Assert.Equal(Img(6), cells[0].sprite);
        Assert.True(cells[2].gameObject.activeSelf);
        Shows(3, 2, "10");

        // Herbs dropped into cell 0 swap item 6 out to bag cell 0 and close both extra cells, and
        // bag cell 1 then shows item 4 with count 2.
        Drop(0, 0);
        Assert.False(cells[1].gameObject.activeSelf || cells[2].gameObject.activeSelf);
        Shows(0, 6, "");
        Shows(1, 4, "2");

        // Closing with G returns the 15 herbs still in cell 0 to bag cell 2 and unpauses the game.
        EngineHost.PressKey(KeyCode.G);
        EngineHost.RunFrame();
        Shows(2, 1, "15");
        Assert.Equal(1, Time.timeScale);
    }

    /// <summary>A one-for-one recipe, once picked, shows and trades the whole stack: 3 herbs for
    /// 3 potions.</summary>
    [Fact]
    public void AOneForOneRecipeGivesAResultForEachItemTaken()
    {
        // Changes the shared assets before the scene loads: bag cell 0 holds 3 herbs, and the
        // first one-item recipe's count becomes 1.
        Resources.Load<Inventory>("Inventory").InventoryList[0].Count = 3;
        EngineHost.SetField(Resources.LoadAll<ListOneItemsInfo>("Item/ListItemExchange/One")[0], "count", 1);
        OpenTrader();
        Drop(0, 0);
        ClickRow(1);
        Assert.Equal("Herb 3 HealthPotion 3 Выбрано", Rows()[1]);
        EngineHost.Click(exchange.gameObject);
        EngineHost.RunFrame();
        Shows(0, 4, "3");
    }

    /// <summary>Selling one sword priced 1 pays 1.</summary>
    [Fact]
    public void ASaleWorthOnePaysIt()
    {
        // Sets item 6's sale price to 1; the payment is checked without an extra frame, so it
        // happens within the click.
        EngineHost.SetField(Resources.LoadAll<ItemInfo>("Item")[6], "priceKulta", 1);
        OpenTrader();
        Drop(2, 0);
        EngineHost.Click(exchange.gameObject);
        Assert.Equal(1, PlayerCharacter.Money);
    }

    /// <summary>15 herbs buy three potions at 5 each (bag cells 0, 5 and 6); a click after the deal
    /// that emptied the cell, like one before any offer, gives nothing.</summary>
    [Fact]
    public void ExchangeDoesNothingBeforeAnOfferOrAfterTheDealEmptiedTheCell()
    {
        // A click with no offer does nothing. Each of the next three trades takes 5 of the 15
        // herbs for one potion, and the fourth click finds the cell empty and adds nothing, so bag
        // cell 7 stays empty and no money is paid.
        OpenTrader();
        EngineHost.Click(exchange.gameObject);
        Drop(0, 0);
        ClickRow(1);
        for (int i = 0; i < 4; i++)
        {
            EngineHost.Click(exchange.gameObject);
            EngineHost.RunFrame();
        }
        Shows(6, 4, "");
        Shows(7, 0, "");
        Assert.Equal(0, PlayerCharacter.Money);
    }

    /// <summary>Swords fill the bag's free slots, the potion of the deal takes the herbs' slot, so
    /// G finds no room for the herbs left in the cell until the bag is sorted.</summary>
    [Fact]
    public void ClosingWithAFullBagSortsItForRoomAndRestoresTime()
    {
        // Puts one item 6 into each of bag cells 5 through 19 of the inventory asset before the
        // scene loads.
        var bag = Resources.Load<Inventory>("Inventory").InventoryList;
        for (int n = 5; n < 20; n++) bag[n] = new ItemInventoryInfo { IdInventory = 6, Count = 1, ItemObject = Resources.LoadAll<ItemInfo>("Item")[6] };
        OpenTrader();
        Drop(0, 0);
        ClickRow(1);
        // One trade of 5 herbs; the other 10 are still in the cell when G is pressed.
        EngineHost.Click(exchange.gameObject);
        EngineHost.PressKey(KeyCode.G);
        EngineHost.RunFrame();
        // The screen still closes and time resumes; afterwards bag cell 0 shows item 4 with count
        // 3, and cell 1 holds the 10 herbs.
        Assert.False(screen.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Shows(0, 4, "3");
        Shows(1, 1, "10");
    }
}
