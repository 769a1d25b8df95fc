/*
 * Builds the character-sheet scene in code and gives the tests helpers to find, click and inspect
 * its objects. LoadSheet registers a builder that creates each object through M, which records it
 * by name in a static table that Obj reads. Scripts made through Script have their remaining empty
 * fields filled by Fill with child objects named after those fields, which is where names such as
 * manaButton or buttonPrice come from. Buttons and hover rows are wired with persistent listeners,
 * bound either directly or by method name through Call. Tests call LoadSheet first, then use Tap,
 * Obj, Text and One, which all read the objects of that one load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Characters.Player;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Assets.Characters.Player.PlayerSkills;

/// <summary>The world's character sheet as the scene file holds it: tabs, stats, skill and magic trees.</summary>
public abstract class SheetScene : GameTest
{
    /// <summary>
    /// DeclaredOnly makes Field and Fill see only fields declared on that exact type, not inherited
    /// ones; NonPublic lets them reach private serialized fields.
    /// </summary>
    private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>
    /// Maps names to objects for the current load. TryAdd in M keeps the first object made under a
    /// name, so for repeated names such as each button's "Text" label or "ImageLine0", Obj returns
    /// the first one and later ones must be reached through transform.Find. The table is cleared at
    /// the start of every scene build.
    /// </summary>
    private static readonly Dictionary<string, GameObject> named = new();
    /// <summary>The scene's object of that name, active or not.</summary>
    protected static GameObject Obj(string name) => named[name];
    /// <summary>
    /// Every object of the sheet is made here so that Obj can find it; a duplicate name leaves the
    /// table pointing at the earlier object.
    /// </summary>
    private static GameObject M(string name, Transform parent = null, params Type[] types)
    {
        var o = Make(name, parent, types);
        named.TryAdd(name, o);
        return o;
    }
    /// <summary>
    /// Reads a field by name through reflection so tests can check private UI state; a name not
    /// declared on the runtime type makes GetField return null, and the call then throws.
    /// </summary>
    protected static object Field(Component c, string name) => c.GetType().GetField(name, All).GetValue(c);
    /// <summary>
    /// Expects the field to hold a TextMeshProUGUI; any other type fails the cast.
    /// </summary>
    protected static string Text(Component c, string name) => ((TextMeshProUGUI)Field(c, name)).text;
    protected static Color Tint(GameObject o) => o.GetComponent<Image>().color;
    /// <summary>
    /// Single throws when it finds no instance or more than one, so each use assumes the scene
    /// holds exactly one such component.
    /// </summary>
    protected static T One<T>() where T : Component => (T)UnityEngine.Object.FindObjectsOfType(typeof(T)).Single();

    /// <summary>Clicks each named object, running a frame after each click.</summary>
    protected static void Tap(string names)
    {
        // Split() with no arguments splits on whitespace, so "ButtonSkills ButtonCommon" clicks
        // two objects in order; a doubled space yields an empty name, which Obj cannot find. The
        // frame after each click lets that click's effects show before the next one.
        foreach (var n in names.Split()) { EngineHost.Click(Obj(n)); EngineHost.RunFrame(); }
    }

    /// <summary>A button object (Image, Button and a "Text" label) whose click calls the action.</summary>
    protected static GameObject Button(string name, Transform parent, UnityAction click = null)
    {
        var o = M(name, parent, typeof(Image), typeof(Button));
        // The label is always named "Text" so that Label in the tests can find it with
        // transform.Find; only the first such label is in the name table.
        M("Text", o.transform, typeof(TextMeshProUGUI));
        // Without an action the button gets no listener, which is how Fill creates the buttons for
        // GameObject fields.
        if (click != null) o.GetComponent<Button>().onClick.AddPersistentListener(click);
        return o;
    }

    /// <summary>Gives every empty UI field of the script its own child object named after the field.</summary>
    private static T Fill<T>(T c) where T : Component
    {
        // Runs after Script has set the explicit fields, so those are left alone. A GameObject
        // field gets a button, a Sprite field a new Sprite carrying the field's name, and a field
        // whose type derives from Behaviour a child holding that component; fields of other types,
        // and value-type fields (which are never null), stay as they are.
        foreach (var f in typeof(T).GetFields(All).Where(f => f.GetValue(c) == null))
        {
            var t = f.FieldType;
            // The button is named after the field, so Obj("manaButton") or Obj("canvasArmament")
            // reaches the object the script holds in that field.
            if (t == typeof(GameObject)) f.SetValue(c, Button(f.Name, c.transform));
            else if (t == typeof(Sprite)) f.SetValue(c, new Sprite { name = f.Name });
            else if (typeof(Behaviour).IsAssignableFrom(t)) f.SetValue(c, M(f.Name, c.transform, t).GetComponent(t));
        }
        return c;
    }

    /// <summary>
    /// Creates the script's object, sets the given fields by name, then fills the rest; this order
    /// lets a caller give a field a specific object before Fill would create one.
    /// </summary>
    private static T Script<T>(string name, Transform parent, params (string, object)[] fields) where T : Component
    {
        var c = M(name, parent, typeof(T)).GetComponent<T>();
        foreach (var (f, v) in fields) EngineHost.SetField(c, f, v);
        return Fill(c);
    }

    /// <summary>Builds the world's sheet and loads it (one frame run); the hero's skills start empty.</summary>
    protected static void LoadSheet()
    {
        // Registers an empty first scene, so the builder below is the second registration, which
        // LoadScene(1) at the end loads.
        EngineHost.RegisterScene(() => { });
        EngineHost.RegisterScene(() =>
        {
            // The table is static, so the previous load's names are dropped before this build
            // registers its own.
            named.Clear();
            // Skills unlocked in an earlier test don't carry over into the tree colours.
            PlayerSkills.SetUnlockedPlayer(new());
            var hero = M("Player", null, typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Animator), typeof(PlayerController));
            EngineHost.SetField(hero.GetComponent<PlayerController>(), "animator", hero.GetComponent<Animator>());

            var prefabs = M("Prefabs").transform;
            // Prefabs is inactive, so the templates placed under it (the slot number image and the
            // damage icon) are not themselves part of the visible sheet.
            prefabs.gameObject.SetActive(false);
            var specific = M("CanvasSpecific", null, typeof(Canvas));
            // canvasSpecific is set before Fill runs, and Fill creates the stat buttons and texts
            // that the loop below looks up by name.
            var stats = Script<SpecificationsInterface>("Specifications", null, ("canvasSpecific", specific.GetComponent<Canvas>()));
            var help = M("CanvasHelp", specific.transform, typeof(Canvas)).GetComponent<Canvas>();
            foreach (var n in new[] { "Attack", "Defence", "Mana", "Intellect", "Lucky" })
            {
                // Relies on Fill having made one button per stat, named for example "attackButton"
                // or "defenceButton"; Call binds its click to the script's AttackUpgrade,
                // DefenceUpgrade and so on, and each row's pointer-enter to
                // MouseEventEnterCharacter plus the stat name.
                Obj(n.ToLower() + "Button").GetComponent<Button>().onClick.AddPersistentListener(Call(stats, n + "Upgrade"));
                var row = M("Row" + n, specific.transform, typeof(MouseEnterAndExit)).GetComponent<MouseEnterAndExit>();
                // All rows share the one help canvas, so hovering any row shows it and leaving
                // hides it.
                EngineHost.SetField(row, "canvasSpecificHelp", help);
                row.onPointerEnter.AddPersistentListener(Call(stats, "MouseEventEnterCharacter" + n));
            }
            Button("ButtonReset", specific.transform, stats.ResetUpgrade);
            Button("ButtonEnter", specific.transform, stats.EnterUpgrade);
            M("TextQuit", specific.transform, typeof(TextMeshProUGUI), typeof(MouseOverColor));
            var skills = M("Skills", null, typeof(ScillsInterface)).GetComponent<ScillsInterface>();
            var canvas = M("CanvasSkills", skills.transform, typeof(Canvas)).transform;
            var tip = Script<ToolTipManager>("ToolTip", canvas);
            var common = Script<TreeCommonSkills>("CommonTree", canvas);
            var monster = Script<TreeMonsterSkills>("MonsterTree", canvas);
            var magic = Script<TreeMagicSkills>("MagicTree", canvas, ("pfNumberSlot", M("NumberSlot", prefabs, typeof(Image)).transform));
            // The trees get their own Canvas because the skills script and Tabs are wired with
            // those canvases.
            foreach (var tree in new Component[] { common, monster, magic }) tree.gameObject.AddComponent<Canvas>();
            // buttonPrice and buttonUse exist only because TreeMagicSkills has GameObject fields
            // with those names, which Fill turned into buttons.
            Obj("buttonPrice").GetComponent<Button>().onClick.AddPersistentListener(magic.ByMagic);
            Obj("buttonUse").GetComponent<Button>().onClick.AddPersistentListener(magic.UseSlotMagic);
            // Skip(1) leaves out the enum's first value. Values ordered before MonsterBoost go
            // into the common tree and the rest into the monster tree; each node is named after
            // its value, for example "MaxHP_1".
            foreach (var type in Enum.GetValues<SkillType>().Skip(1))
            {
                var node = M($"{type}", Nodes(type < SkillType.MonsterBoost ? common : monster, "Skills"), typeof(Image), typeof(ToolTip));
                node.tag = "SkillCommon";
                M("ImageLine0", node.transform, typeof(Image));
                // A skill with three or more requirements gets a second line under CanvasImage,
                // which the tests reach as CanvasImage/ImageLine0 because the name table keeps
                // only the first ImageLine0. A skill with no requirement list gives null, and the
                // comparison is then false.
                if (new PlayerSkills().GetSkillRequirement(type)?.Count >= 3) M("ImageLine0", M("CanvasImage", node.transform).transform, typeof(Image));
                // Every tooltip gets price 1 and a name built from the enum value, which a test
                // reads back as "Навык MaxHP_2".
                foreach (var (f, v) in new (string, object)[] { ("toolTipManager", tip), ("nameSkill", $"Навык {type}"), ("priceSkills", 1) }) EngineHost.SetField(node.GetComponent<ToolTip>(), f, v);
            }
            foreach (var type in Enum.GetValues<PlayerMagic.MagicType>().Skip(1))
            {
                var node = M($"{type}", Nodes(magic, "Magic"), typeof(Image), typeof(MagicClick));
                // The sprite is named after the spell, which lets a test check which spell's image
                // the info panel shows.
                node.GetComponent<Image>().sprite = new Sprite { name = $"{type}" };
                M("ImageLine", node.transform, typeof(Image));
                EngineHost.SetField(node.GetComponent<MagicClick>(), "treeMagicSkills", magic);
                EngineHost.SetField(node.GetComponent<MagicClick>(), "magicType", type);
            }
            var icon = M("DamageIcon", prefabs, typeof(Image));
            icon.tag = "DamagaMagicTag";
            // The tests read the sprite of the first child under DamageIcons, built from the
            // inactive icon prefab.
            Script<DamageAssets>("DamageAssets", magic.transform, ("pfDamageMagic", icon.transform), ("damageMagicPosition", M("DamageIcons", magic.transform).transform));

            foreach (var (f, v) in new (string, object)[] { ("toolTipManager", tip), ("canvasScills", canvas.GetComponent<Canvas>()), ("controller", hero.GetComponent<PlayerController>()),
                ("canvasCommonTree", common.GetComponent<Canvas>()), ("canvasMonsterTree", monster.GetComponent<Canvas>()), ("canvasMagicTree", magic.GetComponent<Canvas>()),
                ("treeCommonSkills", common), ("treeMonsterSkills", monster) }) EngineHost.SetField(skills, f, v);
            Button("ButtonCommon", canvas, skills.TreeCommon);
            Button("ButtonMonster", canvas, skills.TreeMonster);
            Button("ButtonMagic", canvas, skills.TreeMagic);
            // The trees are hidden only after every reference to them has been wired; the Common,
            // Monster and Magic buttons open them.
            foreach (var tree in new Component[] { common, monster, magic }) tree.gameObject.SetActive(false);

            var tabs = Script<TabsSkills>("Tabs", null, ("canvasSpecific", specific.GetComponent<Canvas>()), ("canvasSkills", canvas.GetComponent<Canvas>()),
                ("canvasCommonSkills", common.GetComponent<Canvas>()), ("toolTipPanelSkills", tip.gameObject),
                ("canvasSpecificImage", Button("ButtonSpecific", null, stats.CanvasActivate).GetComponent<Image>()),
                ("canvasSkillsImage", Button("ButtonSkills", null, skills.CanvasActivate).GetComponent<Image>()));
            // Set after Script returns because the button's action is a method of the Tabs object
            // itself; this replaces whatever Fill put in the field.
            EngineHost.SetField(tabs, "canvasArmamentImage", Button("ButtonArmament", null, tabs.CanvasArmamentActivate).GetComponent<Image>());
        });
        // One frame lets the loaded scene's scripts start before a test taps anything.
        EngineHost.LoadScene(1);
        EngineHost.RunFrame();
    }

    /// <summary>
    /// Binds an instance method by name; it must take no arguments and return void, otherwise
    /// CreateDelegate throws.
    /// </summary>
    private static UnityAction Call(object target, string method) =>
        (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, method);

    private static Transform Nodes(Component tree, string group)
    {
        // Find-or-create keeps one ImageTree and one group per tree, so all nodes of a tree share
        // a parent such as CommonTree/ImageTree/Skills.
        var image = tree.transform.Find("ImageTree") ?? M("ImageTree", tree.transform).transform;
        return image.Find(group) ?? M(group, image).transform;
    }
}
