// The engine's part, and no more, for one short session of the game on the engine stand-in: the
// data folder, scene 0 (main menu) and scene 1 (world) built from the game's own scripts, named,
// tagged and wired as the scripts look them up, and frames run. Then a fixed session is played as
// a player would, printing the game's Debug lines and, after each step, what the player sees.
// Run: dotnet run --project example [data folder]
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

Application.dataPath = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "Data");
Directory.CreateDirectory(Application.dataPath);
Console.WriteLine("Data folder: " + Application.dataPath);

GameObject hero = null, card = null, pause = null;
TextMeshProUGUI levelText = null, expText = null, expMaxText = null;
var cardTexts = new[] { "Name", "Attack", "Defense", "Health", "Speed", "Intellect", "Lucky" };
var cardLabels = new TextMeshProUGUI[cardTexts.Length];

EngineHost.RegisterScene(() =>
{
    var play = Make("Play", null, typeof(Button), typeof(ClickPlay));
    var click = play.GetComponent<ClickPlay>();
    click.Next_Game = 1;
    play.GetComponent<Button>().onClick.AddPersistentListener(click.Click);
});
EngineHost.RegisterScene(BuildWorld);
EngineHost.LoadScene(0);
EngineHost.RunFrame();
Console.WriteLine("-- Main menu: Play button " + (GameObject.Find("Play") != null ? "shown" : "missing"));

Console.WriteLine("-- Click Play");
EngineHost.Click(GameObject.Find("Play"));
EngineHost.RunFrames(2);
Show();

Console.WriteLine("-- Walk right (Horizontal axis 1) for 1 s; the wall stands at x 2");
Walk("Horizontal", 1, 50);

Console.WriteLine("-- Click the exp button (LevelView.ClickButtonExp(150))");
EngineHost.Click(GameObject.Find("ExpButton"));
EngineHost.RunFrames(2);
Show();
Console.WriteLine("-- ... 2 s later");
EngineHost.RunFrames(100);
Show();
Console.WriteLine("-- ... 2 s later");
EngineHost.RunFrames(100);
Show();

Console.WriteLine("-- Walk down (Vertical axis -1) into the slime");
Walk("Vertical", -1, 80);

Console.WriteLine("-- Click Run on the battle card (TriggerEnemy.RunPlayer)");
EngineHost.Click(GameObject.Find("Run"));
EngineHost.RunFrames(2);
Show();

Console.WriteLine("-- Press Escape");
EngineHost.PressKey(KeyCode.Escape);
EngineHost.RunFrame();
Console.WriteLine("   pause menu " + (pause.activeSelf ? "open" : "closed") + ", time scale " + Time.timeScale);

Console.WriteLine("-- Click Save and quit in the pause menu (Menu.QuitScene)");
EngineHost.Click(GameObject.Find("SaveAndQuit"));
EngineHost.RunFrames(2);
Console.WriteLine("   main menu " + (GameObject.Find("Play") != null ? "shown" : "missing") +
    ", saved: " + string.Join(", ", Array.ConvertAll(Directory.GetFiles(Application.dataPath), Path.GetFileName)));

void Walk(string axis, float value, int frames)
{
    EngineHost.SetAxis(axis, value);
    EngineHost.RunFrames(frames);
    EngineHost.SetAxis(axis, 0);
    Show();
}

void Show()
{
    var p = hero.transform.position;
    var label = GameObject.Find("TextLvlExp(Clone)")?.GetComponent<TextMeshProUGUI>();
    Console.WriteLine($"   hero at ({p.x:0.00}, {p.y:0.00}), health {PlayerCharacter.Health}, material {hero.GetComponent<SpriteRenderer>().material.name}," +
        $" time scale {Time.timeScale}; level {levelText.text}, exp {expText.text} / {expMaxText.text}" + (label != null ? $", label \"{label.text}\"" : "") +
        $"; talent points {Assets.Characters.Player.PlayerTalants.CountTalant}, skill points {Assets.Characters.Player.PlayerSkills.SkillsCount}");
    if (!card.activeSelf) return;
    var line = "   battle card:";
    for (int i = 0; i < cardTexts.Length; i++) line += $" {cardTexts[i]} {cardLabels[i].text};";
    Console.WriteLine(line);
}

void BuildWorld()
{
    Make("LoadingSceneGame", null, typeof(LoadingSceneGame));

    hero = Make("Hero", null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(Animator),
        typeof(PlayerController), typeof(TriggerEnemy), typeof(ZoneItem));
    hero.tag = "Player";
    var controller = hero.GetComponent<PlayerController>();
    controller.animator = hero.GetComponent<Animator>();
    controller.materialBase = hero.GetComponent<SpriteRenderer>().material = new Material { name = "Base" };
    controller.materialLevelUp = new Material { name = "LevelUp" };
    var itemsNear = Make("ItemWorldEnter", null, typeof(Canvas));
    itemsNear.SetActive(false);
    EngineHost.SetField(hero.GetComponent<ZoneItem>(), "itemWorldEnter", itemsNear.GetComponent<Canvas>());

    Make("Wall", null, typeof(CircleCollider2D)).transform.position = new Vector3(2, 0, 0);

    var slime = Make("Slime", null, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Enemies));
    slime.tag = "Enemy";
    slime.layer = 6;
    slime.GetComponent<CircleCollider2D>().isTrigger = true;
    slime.transform.position = new Vector3(0.5f, -2, 0);

    var canvas = Make("Canvas", null, typeof(Canvas));
    var view = Make("LevelView", canvas, typeof(LevelView)).GetComponent<LevelView>();
    view.levelText = levelText = Text("TextLevel", canvas);
    view.txtExp = expText = Text("TextExp", canvas);
    view.txtExpMax = expMaxText = Text("TextExpMax", canvas);
    Make("ExpButton", canvas, typeof(Button)).GetComponent<Button>().onClick.AddPersistentListener(() => view.ClickButtonExp(150));
    view.expBarImg = Make("ExpBar", canvas, typeof(Image)).GetComponent<Image>();
    EngineHost.SetField(view, "canvasTextExp", Make("CanvasTextExp", canvas));
    EngineHost.SetField(view, "objTextLvlExp", Text("TextLvlExp", null));
    var start = Make("StartLevelView", null, typeof(StartLevelView)).GetComponent<StartLevelView>();
    start.levelView = view;
    start.playerController = controller;

    var trigger = hero.GetComponent<TriggerEnemy>();
    card = Make("ButtleArena", canvas, typeof(Canvas));
    card.SetActive(false);
    EngineHost.SetField(trigger, "ButtleArena", card.GetComponent<Canvas>());
    EngineHost.SetField(trigger, "image", Make("Image", card, typeof(Image)).GetComponent<Image>());
    for (int i = 0; i < cardTexts.Length; i++) EngineHost.SetField(trigger, "txt" + cardTexts[i], cardLabels[i] = Text("Txt" + cardTexts[i], card));
    EngineHost.SetField(trigger, "playerController", controller);
    var run = Make("Run", card, typeof(Button)).GetComponent<Button>();
    run.onClick.AddPersistentListener(trigger.RunPlayer);
    EngineHost.SetField(trigger, "RunButton", run);

    pause = Make("PauseMenu", canvas);
    pause.SetActive(false);
    var menu = Make("Menu", canvas, typeof(Menu)).GetComponent<Menu>();
    menu.pauseMenuUI = pause;
    Make("SaveAndQuit", pause, typeof(Button)).GetComponent<Button>().onClick.AddPersistentListener(menu.QuitScene);
    var keyboard = Make("Keyboard", null, typeof(Keyboard)).GetComponent<Keyboard>();
    keyboard.menu = menu;
    keyboard.player = controller;
    keyboard.zoneItemPlayer = hero.GetComponent<ZoneItem>();
}

static TextMeshProUGUI Text(string name, GameObject parent) => Make(name, parent, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();

static GameObject Make(string name, GameObject parent, params Type[] components)
{
    var obj = new GameObject(name);
    if (parent != null) obj.transform.SetParent(parent.transform, false);
    foreach (var type in components) obj.AddComponent(type);
    return obj;
}
