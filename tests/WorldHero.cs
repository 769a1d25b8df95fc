using System;
using Assets.Characters.Player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builders of the world scene's hero-side fragments, each wired (named, tagged, SetField) the way
/// the scripts look them up. Call them inside a scene builder.
/// </summary>
public static class WorldHero
{
    /// <summary>A new active object with the given components.</summary>
    public static GameObject Obj(string name, Transform parent, params Type[] components) =>
        GameTest.Make(name, parent, components);

    public static TextMeshProUGUI Text(string name, Transform parent) =>
        Obj(name, parent, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();

    /// <summary>A button whose onClick calls the handler, as the scene file wires it.</summary>
    public static Button Button(string name, Transform parent, Action onClick)
    {
        var button = Obj(name, parent, typeof(Button)).GetComponent<Button>();
        button.onClick.AddPersistentListener(() => onClick());
        return button;
    }

    /// <summary>An inactive holder: prefabs put under it stay out of the running scene.</summary>
    public static Transform Prefabs()
    {
        var holder = Obj("Prefabs", null);
        holder.SetActive(false);
        return holder.transform;
    }

    /// <summary>
    /// The main menu (0: only the button Play with ClickPlay) and an empty battle scene (2) around
    /// the given world scene (1).
    /// </summary>
    public static void Scenes(Action world)
    {
        EngineHost.RegisterScene(() =>
        {
            var play = Obj("Play", null, typeof(ClickPlay), typeof(Button));
            play.GetComponent<Button>().onClick.AddPersistentListener(play.GetComponent<ClickPlay>().Click);
        });
        EngineHost.RegisterScene(world);
        EngineHost.RegisterScene(() => { });
    }

    /// <summary>Writes the player save as the game writes it, after the edit.</summary>
    public static void SavePlayer(Action<DataPlayerSerializer> edit)
    {
        var data = new DataPlayerSerializer();
        edit(data);
        BinarySerializer.SerializePlayer(data);
    }

    /// <summary>
    /// The hero, tagged Player, with its body, sprite, Animator (clip "Attack" true sends
    /// SwordAttack, false sends EndSwordAttack) and the sword child (trigger, off, 0.3 to the right).
    /// </summary>
    public static PlayerController Hero(Vector3 position)
    {
        var hero = Obj("Player", null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(PlayerController));
        hero.tag = "Player";
        hero.transform.position = position;
        hero.GetComponent<CircleCollider2D>().radius = 0.1f;
        var animator = hero.GetComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController()
            .AddClip("Attack", true, "SwordAttack").AddClip("Attack", false, "EndSwordAttack");
        var sword = Obj("Sword", hero.transform, typeof(CircleCollider2D), typeof(SwordAttack));
        sword.transform.localPosition = new Vector3(0.3f, 0, 0);
        var blade = sword.GetComponent<CircleCollider2D>();
        blade.isTrigger = true;
        blade.enabled = false;
        blade.radius = 0.15f;
        EngineHost.SetField(sword.GetComponent<SwordAttack>(), "swordCollider", blade);
        var controller = hero.GetComponent<PlayerController>();
        controller.animator = animator;
        controller.materialBase = new Material { name = "Base" };
        controller.materialLevelUp = new Material { name = "LevelUp" };
        controller.swordAttack = sword.GetComponent<SwordAttack>();
        return controller;
    }

    public static LoadingSceneGame Loader() =>
        Obj("LoadingSceneGame", null, typeof(LoadingSceneGame)).GetComponent<LoadingSceneGame>();

    /// <summary>
    /// LevelView with its texts (LevelText, TxtExp, TxtExpMax), bar, label canvas and label
    /// prefab, and StartLevelView joining it to the hero.
    /// </summary>
    public static LevelView LevelView(PlayerController hero)
    {
        var obj = Obj("LevelView", null, typeof(LevelView), typeof(StartLevelView));
        var view = obj.GetComponent<LevelView>();
        view.levelText = Text("LevelText", obj.transform);
        view.txtExp = Text("TxtExp", obj.transform);
        view.txtExpMax = Text("TxtExpMax", obj.transform);
        view.expBarImg = Obj("ExpBar", obj.transform, typeof(Image)).GetComponent<Image>();
        EngineHost.SetField(view, "canvasTextExp", Obj("CanvasTextExp", obj.transform));
        EngineHost.SetField(view, "objTextLvlExp", Text("TextLvlExp", Prefabs()));
        var start = obj.GetComponent<StartLevelView>();
        start.levelView = view;
        start.playerController = hero;
        return view;
    }

    /// <summary>A monster on the enemy layer 6, tagged Enemy, with a trigger collider.</summary>
    public static Enemies Enemy(string name, Vector3 position)
    {
        var obj = Obj(name, null, typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(Animator));
        obj.layer = 6;
        obj.tag = "Enemy";
        obj.transform.position = position;
        obj.GetComponent<CircleCollider2D>().isTrigger = true;
        obj.GetComponent<CircleCollider2D>().radius = 0.2f;
        obj.GetComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        return obj.AddComponent<Enemies>();
    }

    /// <summary>The pause Menu; its inactive PauseMenu holds the buttons Resume, Save and Load.</summary>
    public static Menu PauseMenu()
    {
        var menu = Obj("Menu", null, typeof(Menu)).GetComponent<Menu>();
        var ui = Obj("PauseMenu", menu.transform);
        Button("Resume", ui.transform, menu.MenuClick);
        Button("Save", ui.transform, menu.QuitScene);
        Button("Load", ui.transform, menu.Load);
        ui.SetActive(false);
        menu.pauseMenuUI = ui;
        return menu;
    }

    /// <summary>
    /// Keyboard joined to the menu and hero, with the hero's ZoneItem child (trigger, its canvas
    /// ItemWorldEnter closed). Its bag, trader and minimap fields are left to the caller.
    /// </summary>
    public static Keyboard Keys(Menu menu, PlayerController hero)
    {
        var keys = Obj("Keyboard", null, typeof(Keyboard)).GetComponent<Keyboard>();
        var zone = Obj("ZoneItem", hero.transform, typeof(CircleCollider2D), typeof(ZoneItem));
        zone.GetComponent<CircleCollider2D>().isTrigger = true;
        var canvas = Obj("ItemWorldEnter", null, typeof(Canvas));
        EngineHost.SetField(zone.GetComponent<ZoneItem>(), "itemWorldEnter", canvas.GetComponent<Canvas>());
        EngineHost.SetField(zone.GetComponent<ZoneItem>(), "contentItem", Obj("Content", canvas.transform));
        canvas.SetActive(false);
        keys.menu = menu;
        keys.player = hero;
        keys.zoneItemPlayer = zone.GetComponent<ZoneItem>();
        return keys;
    }

    /// <summary>
    /// TriggerEnemy on the hero with its card: the inactive canvas ButtleArena holding the
    /// monster image, the texts Name, Attack, Defense, Health, Speed, Intellect, Lucky, and the
    /// buttons Run (RunPlayer) and Fight (DataHolder.AttackMonster).
    /// </summary>
    public static TriggerEnemy EncounterCard(PlayerController hero)
    {
        var trigger = hero.gameObject.AddComponent<TriggerEnemy>();
        var card = Obj("ButtleArena", null, typeof(Canvas), typeof(DataHolder));
        EngineHost.SetField(trigger, "ButtleArena", card.GetComponent<Canvas>());
        EngineHost.SetField(trigger, "image", Obj("Image", card.transform, typeof(Image)).GetComponent<Image>());
        foreach (var stat in new[] { "Name", "Attack", "Defense", "Health", "Speed", "Intellect", "Lucky" })
        {
            EngineHost.SetField(trigger, "txt" + stat, Text(stat, card.transform));
        }
        EngineHost.SetField(trigger, "RunButton", Button("Run", card.transform, trigger.RunPlayer));
        Button("Fight", card.transform, card.GetComponent<DataHolder>().AttackMonster);
        EngineHost.SetField(trigger, "playerController", hero);
        card.SetActive(false);
        return trigger;
    }

    /// <summary>
    /// ItemAssets with the world item prefab (ItemWorld, sprite, trigger, tag ItemsWorld, child
    /// Text), the nearby-row prefab (tag ItemsEnter; ImageBack, ImageItem, TextItem, TextItemName,
    /// N) and the holder ItemWorldMir that spawned items go under. Build it before LoadingSceneGame,
    /// whose Awake spawns drops through ItemAssets.Instance.
    /// </summary>
    public static ItemAssets ItemAssets()
    {
        var assets = Obj("ItemAssets", null, typeof(ItemAssets)).GetComponent<ItemAssets>();
        var prefabs = Prefabs();
        var item = Obj("pfItemWorld", prefabs, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(ItemWorld));
        item.tag = "ItemsWorld";
        item.GetComponent<CircleCollider2D>().isTrigger = true;
        item.GetComponent<CircleCollider2D>().radius = 0.1f;
        Obj("Text", item.transform, typeof(TextMeshPro));
        var row = Obj("pfItemEnter", prefabs);
        row.tag = "ItemsEnter";
        Obj("ImageBack", row.transform, typeof(Image));
        Obj("ImageItem", row.transform, typeof(Image));
        foreach (var text in new[] { "TextItem", "TextItemName", "N" }) Text(text, row.transform);
        assets.pfItemWorld = item.transform;
        assets.pfItemEnter = row.transform;
        assets.itemWorldMir = Obj("ItemWorldMir", null).transform;
        return assets;
    }
}
