using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The bag-side fragments of the world scene (scene 1), built and wired as the scene file holds
/// them; call them inside a scene builder. Prefabs sit under an inactive "Prefabs" holder, so they
/// stay out of the world while their copies are active.
/// </summary>
public static class WorldBag
{
    public static GameObject Obj(string name, Transform parent = null, params Type[] types)
    {
        var obj = new GameObject(name);
        if (parent != null) obj.transform.SetParent(parent, false);
        foreach (var type in types) obj.AddComponent(type);
        return obj;
    }

    private static GameObject Hidden(string name, Transform parent, params Type[] types)
    {
        var obj = Obj(name, parent, types);
        obj.SetActive(false);
        return obj;
    }

    /// <summary>A minimal hero "Player" (tag Player): body collider, Rigidbody2D, PlayerController.</summary>
    public static PlayerController Hero(Vector3 position)
    {
        var hero = Obj("Player", null, typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Animator), typeof(PlayerController));
        hero.tag = "Player";
        hero.transform.position = position;
        var player = hero.GetComponent<PlayerController>();
        player.animator = hero.GetComponent<Animator>();
        return player;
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
    /// ItemAssets with its prefabs: the item in the world (tag ItemsWorld, trigger, sprite, "Text"
    /// label) and the nearby-list row (tag ItemsEnter: ImageBack, ImageItem, TextItem,
    /// TextItemName, N); spawned items go under "ItemsWorld".
    /// </summary>
    public static ItemAssets Items()
    {
        var holder = Hidden("Prefabs", null).transform;
        var assets = Obj("ItemAssets", null, typeof(ItemAssets)).GetComponent<ItemAssets>();
        var world = Obj("pfItemWorld", holder, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(ItemWorld));
        world.tag = "ItemsWorld";
        world.GetComponent<CircleCollider2D>().isTrigger = true;
        Obj("Text", world.transform, typeof(TextMeshPro));
        var row = Obj("pfItemEnter", holder);
        row.tag = "ItemsEnter";
        Obj("ImageBack", row.transform, typeof(Image));
        Obj("ImageItem", row.transform, typeof(Image));
        foreach (var name in new[] { "TextItem", "TextItemName", "N" }) Obj(name, row.transform, typeof(TextMeshProUGUI));
        assets.pfItemWorld = world.transform;
        assets.pfItemEnter = row.transform;
        assets.itemWorldMir = Obj("ItemsWorld").transform;
        return assets;
    }

    /// <summary>
    /// ZoneItem on the hero, with its canvas "ItemWorldEnter" (hidden) holding the scroll view
    /// "Scroll" (ContentItemInfoChange) and its "Content".
    /// </summary>
    public static ZoneItem Zone(GameObject hero)
    {
        var canvas = Hidden("ItemWorldEnter", null, typeof(Canvas));
        var scroll = Obj("Scroll", canvas.transform, typeof(ContentItemInfoChange));
        var content = Obj("Content", scroll.transform);
        var zone = hero.AddComponent<ZoneItem>();
        EngineHost.SetField(zone, "contentItem", content);
        EngineHost.SetField(zone, "itemWorldEnter", canvas.GetComponent<Canvas>());
        EngineHost.SetField(scroll.GetComponent<ContentItemInfoChange>(), "content", content.transform);
        EngineHost.SetField(scroll.GetComponent<ContentItemInfoChange>(), "zoneItemPlayer", zone);
        return zone;
    }

    /// <summary>Keyboard "Keyboard" with the minimap "MiniMap" and the skills tooltip panel.</summary>
    public static Keyboard Keys(PlayerController player, InventoryPlayer inv, ZoneItem zone)
    {
        var keys = Obj("Keyboard", null, typeof(Keyboard)).GetComponent<Keyboard>();
        keys.player = player;
        keys.inv = inv;
        keys.zoneItemPlayer = zone;
        keys.inventory = Panel(inv);
        keys.miniMap = Obj("MiniMap", null, typeof(Canvas)).GetComponent<Canvas>();
        EngineHost.SetField(keys, "toolTipPanelSkills", Obj("ToolTipPanelSkills"));
        return keys;
    }

    /// <summary>
    /// The hero, bag, item assets, zone and keys of one world scene.
    /// </summary>
    public static (PlayerController hero, InventoryPlayer inv, ZoneItem zone, Keyboard keys) World()
    {
        var hero = Hero(Vector3.zero);
        var inv = Bag(hero.gameObject);
        Items();
        var zone = Zone(hero.gameObject);
        return (hero, inv, zone, Keys(hero, inv, zone));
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
