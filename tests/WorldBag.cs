using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The bag-side fragments of the world scene (scene 1), built and wired as the scene file holds
/// them, on top of the hero-side ones (WorldHero); call them inside a scene builder.
/// </summary>
public static class WorldBag
{
    private static GameObject Obj(string name, Transform parent = null, params Type[] types) => WorldHero.Obj(name, parent, types);

    private static GameObject Hidden(string name, Transform parent, params Type[] types)
    {
        var obj = Obj(name, parent, types);
        obj.SetActive(false);
        return obj;
    }

    /// <summary>
    /// InventoryPlayer on the hero with its canvas: the "Inventory" panel that the keys open,
    /// the grid "Cells", the cell template "Cell" (Image, Button, tooltip, count text), the moving
    /// image, the chest blocker, the I and E icons and the item tooltip "ItemInfo".
    /// </summary>
    public static InventoryPlayer Bag(GameObject hero)
    {
        var canvas = Obj("CanvasInventory", null, typeof(Canvas)).transform;
        Hidden("Inventory", canvas);
        var inv = hero.AddComponent<InventoryPlayer>();
        inv.InventoryMainObject = Obj("Cells", canvas);
        inv.backGroundChest = Obj("BackGroundChest", canvas, typeof(Image));
        inv.InterfaceIconI = Obj("IconI", canvas, typeof(Image));
        inv.InterfaceIconE = Hidden("IconE", canvas, typeof(Image));
        inv.movingObject = (RectTransform)Hidden("Moving", canvas, typeof(Image)).transform;
        inv.cam = Obj("Main Camera", null, typeof(Camera)).GetComponent<Camera>();
        inv.es = EventSystem.current;
        var cell = Obj("Cell", canvas, typeof(Image), typeof(Button), typeof(MouseEnterAndExitItemInfo));
        Obj("Count", cell.transform, typeof(TextMeshProUGUI));
        inv.gameObjShow = cell;
        var info = Hidden("ItemInfo", canvas, typeof(Canvas)).transform;
        var tip = cell.GetComponent<MouseEnterAndExitItemInfo>();
        EngineHost.SetField(tip, "canvasItemInfo", info.GetComponent<Canvas>());
        EngineHost.SetField(tip, "imageItem", Obj("Image", info, typeof(Image)).GetComponent<Image>());
        foreach (var name in new[] { "textItemName", "textDesc", "textPrice", "textMaxCount", "textHelp" })
        {
            EngineHost.SetField(tip, name, Obj(name, info, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
        }
        EngineHost.SetField(tip, "cellEmpty", Resources.LoadAll<ItemInfo>("Item")[0].Img);
        return inv;
    }

    /// <summary>The panel "Inventory" that I and the chest show and hide.</summary>
    public static GameObject Panel(InventoryPlayer inv) => inv.InventoryMainObject.transform.parent.Find("Inventory").gameObject;

    /// <summary>The bag's cell n (0..19 the hero's, 20..27 the chest's) once InventoryPlayer started.</summary>
    public static GameObject Cell(InventoryPlayer inv, int n) => inv.InventoryMainObject.transform.Find(n.ToString()).gameObject;

    public static string Count(GameObject cell) => cell.GetComponentInChildren<TextMeshProUGUI>().text;

    public static Sprite Sprite(GameObject cell) => cell.GetComponent<Image>().sprite;

    /// <summary>
    /// Joins the keys (WorldHero.Keys) to the bag, the minimap "MiniMap" and the skills tooltip
    /// panel, and puts the scroll handler (ContentItemInfoChange) on the nearby-items canvas.
    /// </summary>
    public static Keyboard Keys(Keyboard keys, InventoryPlayer inv)
    {
        keys.inv = inv;
        keys.inventory = Panel(inv);
        keys.miniMap = Obj("MiniMap", null, typeof(Canvas)).GetComponent<Canvas>();
        EngineHost.SetField(keys, "toolTipPanelSkills", Obj("ToolTipPanelSkills"));
        var content = (GameObject)typeof(ZoneItem).GetField("contentItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(keys.zoneItemPlayer);
        var scroll = content.transform.parent.gameObject.AddComponent<ContentItemInfoChange>();
        EngineHost.SetField(scroll, "content", content.transform);
        EngineHost.SetField(scroll, "zoneItemPlayer", keys.zoneItemPlayer);
        return keys;
    }

    /// <summary>
    /// The world's hero, pause menu, keys and item assets (WorldHero) with the bag joined in.
    /// </summary>
    public static (PlayerController hero, InventoryPlayer inv, ZoneItem zone, Keyboard keys) World()
    {
        var hero = WorldHero.Hero(Vector3.zero);
        var inv = Bag(hero.gameObject);
        WorldHero.ItemAssets();
        var keys = Keys(WorldHero.Keys(WorldHero.PauseMenu(), hero), inv);
        return (hero, inv, keys.zoneItemPlayer, keys);
    }

    /// <summary>
    /// A chest named as its ChestInfo asset (tag Chest, trigger) whose Animator plays the opening
    /// (Chest 1) with the event OpenChestInventory; the "CloseChest" button in the panel closes it.
    /// </summary>
    public static IntChest Chest(string name, Vector3 position, InventoryPlayer inv)
    {
        var obj = Obj(name, null, typeof(CircleCollider2D), typeof(Animator), typeof(IntChest));
        obj.tag = "Chest";
        obj.transform.position = position;
        obj.GetComponent<CircleCollider2D>().isTrigger = true;
        obj.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController().AddClip("Chest", 1, "OpenChestInventory");
        var chest = obj.GetComponent<IntChest>();
        chest.Inventory = Panel(inv);
        chest.inv = inv;
        Obj("CloseChest", chest.Inventory.transform, typeof(Button)).GetComponent<Button>().onClick.AddPersistentListener(chest.CloseChestInventory);
        return chest;
    }
}
