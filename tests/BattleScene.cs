/*
 * Builds the three scenes the battle tests run in and the helpers that drive them. Register clears
 * the recorded damage texts and registers an empty scene 0, the world scene 1 and the battle scene
 * 2 with EngineHost. The world places the hero, a Slime touching it and a Slime2 further off, and
 * wires the encounter card's Fight button to a ClickPlay that loads scene 2. The battle scene
 * creates the GameKeyboards object and sets its texts, strips, sprites, magic slots and icon
 * prefab by field name through EngineHost.SetField. Tests call SaveSlime and WorldHero.SavePlayer
 * before Enter, then read the six shown keys with Letters.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static WorldHero;

/// <summary>
/// The battle scene (2) as the scene file wires it, and the world (1) it is reached from: the hero
/// meets the monster "Slime", whose Animator also holds the battle clips the battle copies.
/// </summary>
public static class BattleScene
{
    /// <summary>The newest "damageHP" text each time a clip's "Seen" event ran (they vanish that frame).</summary>
    public static readonly List<string> Seen = new List<string>();

    /// <summary>Records the damage texts; a clip event placed after the hit.</summary>
    public class Recorder : MonoBehaviour
    {
        /// <summary>
        /// Finds every TextMeshProUGUI, keeps the last one named "damageHP" and records its text;
        /// Last throws if none exists, so the "Seen" event has to fire after a hit has produced
        /// that text.
        /// </summary>
        private void Seen() => BattleScene.Seen.Add(Object.FindObjectsOfType(typeof(TextMeshProUGUI))
            .Cast<TextMeshProUGUI>().Last(t => t.name == "damageHP").text);
    }

    /// <summary>Scenes 0 (empty), 1 (world: hero at the origin, Slime at 0.25 touching it, Slime2 at 0.7) and 2.</summary>
    public static void Register()
    {
        // Seen is static, so clearing it here keeps one test's damage texts out of the next,
        // including the second fight after EngineHost.Reset.
        Seen.Clear();
        // Scene indices follow registration order, so this empty scene takes index 0 and World and
        // Battle become 1 and 2, matching LoadScene(1) in Enter and Next_Game = 2 below.
        EngineHost.RegisterScene(() => { });
        EngineHost.RegisterScene(World);
        EngineHost.RegisterScene(Battle);
    }

    private static void World()
    {
        var hero = Hero(Vector3.zero);
        Loader();
        LevelView(hero);
        // The encounter card is the private instance field "ButtleArena" of the TriggerEnemy that
        // EncounterCard returns, so it is read through reflection.
        var card = ((Canvas)typeof(TriggerEnemy).GetField("ButtleArena", System.Reflection.BindingFlags.NonPublic |
            System.Reflection.BindingFlags.Instance).GetValue(EncounterCard(hero))).transform;
        var play = card.gameObject.AddComponent<ClickPlay>();
        play.Next_Game = 2;
        // A persistent listener lets EngineHost.Click on "Fight" call play.Click, which Enter
        // relies on to reach scene 2.
        card.Find("Fight").GetComponent<Button>().onClick.AddPersistentListener(play.Click);
        // The x positions 0.25 and 0.7 are the same X values SaveSlime writes for each enemy.
        foreach (var (name, x) in new[] { ("Slime", 0.25f), ("Slime2", 0.7f) })
        {
            // Each enemy gets its own controller whose "isAttack" clip carries the "Seen" event,
            // so the enemy's hits are recorded in Seen as well as the player's.
            Enemy(name, new Vector3(x, 0, 0)).GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
                .AddClip("isAttack", true, "AttackPlayer", "Seen", "AttackPlayerEnd", "PerehodNaPlayer");
        }
    }

    /// <summary>
    /// Writes the enemy save as Menu.QuitScene does: Slime (exp 15) and Slime2 (exp 20) with these stats.
    /// </summary>
    public static void SaveSlime(float health, float attack, float defense) =>
        BinarySerializer.SerializeEnemy(new DataEnemySerializer { EnemiesAll = new[] { ("Slime", 15, 0.25f), ("Slime2", 20, 0.7f) }
            .Select(e => new DataEnemySerializer.DataEnemy { PrefabName = e.Item1, Name = "Генадий(Слизь)", Health = health,
                HealthMax = 60, Attack = attack, Defense = defense, Speed = 1, Exp = e.Item2, X = e.Item3 }).ToList() });

    /// <summary>Loads the world, touches the slime and clicks Fight: the battle is on, the player's turn.</summary>
    public static void Enter()
    {
        EngineHost.LoadScene(1);
        // One frame lets the world scripts start and show the card before its Fight button is
        // clicked.
        EngineHost.RunFrame();
        EngineHost.Click(GameObject.Find("Fight"));
        // A second frame lets the scene switch to the battle.
        EngineHost.RunFrame();
    }

    /// <summary>The six shown letters as keys.</summary>
    public static KeyCode[] Letters() =>
        Enumerable.Range(1, 6).Select(i => System.Enum.Parse<KeyCode>(GameTest.Shown($"keyboard{i}Text"))).ToArray();

    private static void Battle()
    {
        // The GameKeyboards object starts with no references; every field it reads is assigned by
        // name in the lines below.
        var game = Obj("GameKeyboards", null, typeof(GameKeyboards)).GetComponent<GameKeyboards>();
        foreach (var name in new[] { "txtName", "txtAttack", "txtDefense", "txtRatio", "txtTime", "txtKoefCount",
                     "txtKoefCountMax", "txtHP", "txtHPMax", "txtMana", "txtManaMax", "txtHPEnemy", "txtHPMaxEnemy" })
        {
            EngineHost.SetField(game, name, WorldHero.Text(name, game.transform));
        }
        foreach (var name in new[] { "hp_strip", "mana_strip", "hp_stripEnemy" })
        {
            EngineHost.SetField(game, name, Obj(name, game.transform, typeof(Image)).GetComponent<Image>());
        }
        EngineHost.SetField(game, "canvasKoef", Obj("CanvasKoef", null, typeof(Canvas)).GetComponent<Canvas>());
        // The player sprite sits at x -4 and the enemy at 4; each gets its relay component linked
        // back to the same GameKeyboards.
        EngineHost.SetField(game, "spritePlayer", Sprite("SpritePlayer", -4, typeof(PlayerClass), game));
        EngineHost.SetField(game, "spriteEnemy", Sprite("SpriteEnemy", 4, typeof(EnemyClass), game));
        // Only the player sprite gets a clip here, with "AttackMonster" events around "Seen", so
        // the player's hit is recorded in the battle.
        GameObject.Find("SpritePlayer").GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
            .AddClip("isAttack", true, "AttackMonster", "Seen", "AttackMonsterEnd", "PerehodNaEnemy");
        Obj("Interface_Player", null, typeof(Canvas));
        Obj("Interface_Enemy", null, typeof(Canvas));
        Button("ButtonAttack", null, game.ButtonAttack);
        Button("ButtonDefense+", null, game.ButtonDefence);
        Button("ButtonRun", null, game.ButtonRun);
        // Letters reads the six keyboard texts created here by name, from 1 to 6.
        for (int i = 1; i <= 6; i++)
        {
            Obj($"keyboard{i}Image", null, typeof(Image));
            WorldHero.Text($"keyboard{i}Text", null);
        }

        // MagicSlot and GameKeyboards refer to each other, so both fields are set.
        var slots = Obj("MagicSlot", null, typeof(MagicSlot)).GetComponent<MagicSlot>();
        EngineHost.SetField(slots, "gameKeyboard", game);
        EngineHost.SetField(game, "magicSlot", slots);
        // Slot i calls casts[i - 1], so Slot1 to Slot3 map to MagicSlot1 to MagicSlot3.
        var casts = new System.Action[] { slots.MagicSlot1, slots.MagicSlot2, slots.MagicSlot3 };
        for (int i = 1; i <= 3; i++)
        {
            var slot = Button($"Slot{i}", slots.transform, casts[i - 1]);
            slot.gameObject.AddComponent<Image>();
            // "Collback" holds the cooldown text and starts inactive; the tests read its text,
            // fillAmount and activeSelf.
            var collback = Obj("Collback", slot.transform, typeof(Image));
            WorldHero.Text("Text", collback.transform);
            collback.SetActive(false);
            EngineHost.SetField(slots, $"buttonSlot{i}", slot.gameObject);
        }

        var icons = Obj("AssetsPFImageMagic", null, typeof(AssetsPFImageMagic)).GetComponent<AssetsPFImageMagic>();
        Obj("Content", icons.transform);
        // The icon prefab lives under Prefabs() with Image and DamageMagicEnter; its "Rollback"
        // text is what BattleTests.Icon reads.
        icons.pfImageMagic = Obj("pfImageMagic", Prefabs(), typeof(Image), typeof(DamageMagicEnter)).transform;
        WorldHero.Text("Rollback", icons.pfImageMagic);
        // The hint canvas and text get tags; the tests find them by name.
        Obj("DamageMagicCanvas", null, typeof(Canvas)).tag = "DamageMagicCanvas";
        WorldHero.Text("DamageMagicText", null).gameObject.tag = "DamageMagicText";
    }

    /// <summary>
    /// Creates a battle sprite with a renderer, Animator, the given relay type and a Recorder, and
    /// links the relay to the game.
    /// </summary>
    private static GameObject Sprite(string name, float x, System.Type relay, GameKeyboards game)
    {
        var sprite = Obj(name, null, typeof(SpriteRenderer), typeof(Animator), relay, typeof(Recorder));
        sprite.transform.position = new Vector3(x, 0, 0);
        EngineHost.SetField(sprite.GetComponent(relay), "gameKeyboards", game);
        return sprite;
    }
}
