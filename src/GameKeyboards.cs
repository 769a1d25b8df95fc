/*
 * Runs a turn-based battle between the player and one enemy loaded from Resources, driving the
 * stats panel, health and mana bars, a timed key-press minigame and the attack animations. On the
 * player's turn the Attack, Defence or Run button sets statusFight and shows six random letter
 * keys; each fully hit set raises player.Ratio until TimeUpdate's countdown ends and applies the
 * result for that mode. Turns alternate through OnMotionCompleted (player done) and
 * OnMotionCompletedEnemy (enemy done), raised from Start, TimeUpdate, the freeze skip and the
 * public methods PerehodPlayer and PerehodEnemy. Damage is dealt in IsAttackPlayerAnimationStart
 * and IsAttackEnemyAnimationStart, each with a defence roll that can block; a kill, a death or a
 * successful run saves the player and loads scene 1. Spells applied through SpellActivateBonus are
 * kept per slot in stepSlot and counted down by MagicGuinUpdate.
 */
using Assets.Characters.Player;
using static Assets.Characters.Player.PlayerMagic;
using static Assets.Characters.Player.PlayerMagic.DamageMagic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameKeyboards : MonoBehaviour
{
    #region Player

    #region Text
    [Header("Player")]
    [Header("Текст: Имя")]
    [SerializeField] private TextMeshProUGUI txtName;

    [Header("Текст: Атаки")]
    [SerializeField] private TextMeshProUGUI txtAttack;

    [Header("Текст: Защиты")]
    [SerializeField] private TextMeshProUGUI txtDefense;

    [Header("Текст: Коэффициент")]
    [SerializeField] private TextMeshProUGUI txtRatio;

    [Header("Текст: Времени")]
    [SerializeField] private TextMeshProUGUI txtTime;

    [Header("Canvas: Коэффициент")]
    [SerializeField] private Canvas canvasKoef;

    [Header("Текст: Кол-во усилений от keyboard")]
    [SerializeField] private TextMeshProUGUI txtKoefCount;

    [Header("Текст: макс. кол-во усилений от keyboard")]
    [SerializeField] private TextMeshProUGUI txtKoefCountMax;

    /// <summary>
    /// Holds only the most recently created damage or block label; GetTextObject overwrites it, so
    /// each Destroy call removes only the newest label.
    /// </summary>
    private GameObject textDamage;

    [Header("Text: xp")]
    [SerializeField] private TextMeshProUGUI txtHP;

    [Header("Text: макс. xp")]
    [SerializeField] private TextMeshProUGUI txtHPMax;

    [Header("Image: полоска xp")]
    [SerializeField] private Image hp_strip;

    [Header("Объект: спрайт игрока")]
    [SerializeField] private GameObject spritePlayer;

    [Header("Text: маны")]
    [SerializeField] private TextMeshProUGUI txtMana;

    [Header("Text: макс. маны")]
    [SerializeField] private TextMeshProUGUI txtManaMax;

    [Header("Image: полоска маны")]
    [SerializeField] private Image mana_strip;
    #endregion

    private Transform playerPos;
    private SpriteRenderer renderPlayer;
    /// <summary>
    /// Filled in Start with the player sprite's scene position; the player is returned here after
    /// an attack, and the player's damage labels are placed from it.
    /// </summary>
    private Vector3 posStart = new Vector3(0, 0, 0);
    private Animator playerAnimator;

    #endregion

    #region Enemy

    #region Text
    [Header("Text: xp монстра")]
    [SerializeField] private TextMeshProUGUI txtHPEnemy;

    [Header("Text: xp монстра макс")]
    [SerializeField] private TextMeshProUGUI txtHPMaxEnemy;

    [Header("Image: полоска xp монстра")]
    [SerializeField] private Image hp_stripEnemy;

    [Header("Text: полоска xp монстра")]
    [SerializeField] private GameObject spriteEnemy;
    #endregion

    private Transform enemyPos;
    private SpriteRenderer renderEnemy;
    /// <summary>
    /// Filled in Start with the enemy sprite's scene position; the enemy is returned here after its
    /// attack, and the enemy's damage labels are placed from it.
    /// </summary>
    private Vector3 posMonsterStart = new Vector3(0, 0, 0);
    private Animator enemyAnimator;

    #endregion

    #region Button

    private GameObject butAttack;
    private GameObject butDefense;
    private GameObject butRun;

    #endregion

    /// <summary>
    /// Only element 0 is ever used, so the Resources load must find at least one entry or the [0]
    /// index in Awake throws.
    /// </summary>
    private EnemyButtle[] enemyButtles;
    private Enemies enemy;
    /// <summary>
    /// Replaced in Start by GetPlayer's result; Attack, Defense, Ratio, Mana, Speed and Intellect
    /// come from here, while name, health and maxima are read from the static PlayerCharacter.
    /// </summary>
    private Player player;

    /// <summary>
    /// Base Ratio that TimeUpdate restores after every minigame; only the KoefUp spell changes it,
    /// so ratio gained from keys lasts one turn while a spell's bonus lasts until it is undone.
    /// </summary>
    private float ratioTime;
    /// <summary>
    /// Exact amount TimeUpdate added to player.Attack for the current attack, so
    /// IsAttackPlayerAnimationEnd subtracts the same value.
    /// </summary>
    private float attackRatio;

    private void Awake()
    {
        enemyButtles = Resources.LoadAll<EnemyButtle>($"Enemies/Buttle/EnemyButtle");
        // Т.к. будет отображаться только 1 enemy (обычный, элита, босс),то будет 1 объект, он создается при получении
        // попадания в бой
        enemy = enemyButtles[0].Enemies;

        // Subscribed here and removed in OnDestroy; Start raises the enemy event once, so the
        // first turn goes to the player.
        OnMotionCompleted += GameKeyboards_OnMotionCompleted;
        OnMotionCompletedEnemy += GameKeyboards_OnMotionCompletedEnemy;
    }

    private void OnDestroy()
    {
        OnMotionCompleted -= GameKeyboards_OnMotionCompleted;
        OnMotionCompletedEnemy -= GameKeyboards_OnMotionCompletedEnemy;
    }

    private void Start()
    {
        // -1 means no round completed yet; Update increments before indexing, so the first
        // completed round uses index 0 of the coefficient lists.
        koefAttempt = -1;

        // The new instance is only used to call GetPlayer, whose result replaces it.
        player = new Player();
        player = player.GetPlayer();

        // InitText reads both enemy and player, so it must follow Awake and the GetPlayer call.
        InitText();

        // Спрайт врага
        spriteEnemy.GetComponent<SpriteRenderer>().sprite = enemyButtles[0].Obj.GetComponent<SpriteRenderer>().sprite;
        // Copies the sprite and animator controller of the loaded battle entry's object onto the
        // scene's enemy sprite.
        spriteEnemy.GetComponent<Animator>().runtimeAnimatorController = enemyButtles[0].Obj.GetComponent<Animator>().runtimeAnimatorController;


        renderPlayer = spritePlayer.GetComponent<SpriteRenderer>();
        playerPos = spritePlayer.transform;
        posStart = playerPos.position;
        playerAnimator = spritePlayer.GetComponent<Animator>();

        renderEnemy = spriteEnemy.GetComponent<SpriteRenderer>();
        enemyPos = spriteEnemy.transform;
        posMonsterStart = enemyPos.position;
        enemyAnimator = spriteEnemy.GetComponent<Animator>();

        // Found by name; isEnabledButton uses them, and its first call comes from the enemy event
        // raised at the end of Start, so these lookups must come first.
        butAttack = GameObject.Find("ButtonAttack");
        butDefense = GameObject.Find("ButtonDefense+");
        butRun = GameObject.Find("ButtonRun");

        // Fills the A–Z pool that GetHeshSetKeyboards draws from.
        AddKeyboards();

        AnimationKeyboardClear();

        // Hands the first turn to the player: the handler fills the panel with the player's stats
        // and enables the buttons.
        if (OnMotionCompletedEnemy != null) OnMotionCompletedEnemy(this, EventArgs.Empty);
    }

    /// <summary>
    /// Starts the player's turn. The name, attack, defence, ratio and time texts are shared with
    /// the enemy's turn, so the player's values overwrite the enemy's here.
    /// </summary>
    private void GameKeyboards_OnMotionCompletedEnemy(object sender, EventArgs e)
    {
        Debug.Log("Enemy закончил свой ход!Ходит Player");
        if (sender != null)
        {
            txtName.text = PlayerCharacter.Name;
            txtAttack.text = Math.Round(player.Attack, 2).ToString();
            txtDefense.text = $"{Math.Round(player.Defense * 100, 1)}%";
            txtRatio.text = $"{Math.Round(player.Ratio * 100, 2)}%";
            // GameKeyboardsStart later parses this text back as the minigame length, so Speed 1
            // gives a 15 second countdown.
            txtTime.text = (15 * player.Speed).ToString();

            txtMana.text = player.Mana.ToString();
            // Multiplying by 1f keeps the division in floating point, so Mana 3 of ManaMax 10
            // fills 0.3 of the bar even if both values are integers.
            mana_strip.fillAmount = player.Mana * 1f / PlayerCharacter.ManaMax;

            isEnabledButton(true);
        }
    }

    /// <summary>
    /// Starts the enemy's turn. While the enemy is frozen (Rollback above 0) the turn is skipped:
    /// spell steps tick down and icons refresh, one Rollback is spent and control returns straight
    /// to the player.
    /// </summary>
    private void GameKeyboards_OnMotionCompleted(object sender, EventArgs e)
    {
        Debug.Log("Player закончил свой ход! Ходит Enemy");
        if(sender != null)
        {
            Debug.Log($"Enemy.Rollback = {enemy.Rollback}");
            if (enemy.Rollback > 0)
            {
                // Order matters: Step is decremented first, then icons are refreshed and a spell
                // that reached step 0 is undone.
                MagicGuinUpdate(false);
                MagicGuinUpdate(true);
                enemy.Rollback--;
                if (OnMotionCompletedEnemy != null) OnMotionCompletedEnemy(this, EventArgs.Empty);
                return;
            }

            System.Random random = new System.Random();

            txtName.text = enemy.Name;
            txtAttack.text = Math.Round(enemy.Attack, 2).ToString();
            txtDefense.text = $"{Math.Round(enemy.Defense * 100, 1)}%";
            txtTime.text = (10 * enemy.Speed).ToString();     
            // Next(0, 2) returns 0 or 1, so the attack and defence buffs are picked with equal
            // odds.
            int choice = random.Next(0,2);
            switch (choice)
            {
                case 0:
                    // Floored Intellect indexes a ten-entry list, so it must be 0–9; Intellect 3.7
                    // picks 0.1 and Attack 10 becomes 11, and the raise stays on enemy.Attack, so
                    // it compounds over turns.
                    float koefAttack = koefListAttack[(int) Math.Floor(enemy.Intellect)];
                    txtRatio.text = $"{koefAttack * 100}%";
                    enemy.Attack += enemy.Attack * koefAttack;
                    break;
                case 1:
                    // Same indexing for defence: Intellect 2 picks 0.005, so Defense 0.2 becomes
                    // 0.201.
                    float koefDefence = koefListDefence[(int)Math.Floor(enemy.Intellect)];
                    txtRatio.text = $"{koefDefence * 100}%";
                    enemy.Defense += enemy.Defense * koefDefence;
                    break;
            }
            // Only starts the attack animation; the hit itself is applied in
            // IsAttackEnemyAnimationStart.
            AnimationEnemy();
            // Decrement only; the icon refresh with isTimeOut true happens when the enemy's attack
            // lands or is blocked.
            MagicGuinUpdate(false);
            isEnabledButton(false);
        }        
    }

    private void InitText()
    {
        txtHPMax.text = PlayerCharacter.HealthMax.ToString();
        txtManaMax.text = PlayerCharacter.ManaMax.ToString();
        txtHPMaxEnemy.text = enemy.HealthMax.ToString();
        canvasKoef.gameObject.SetActive(false);
        txtKoefCount.text = 0.ToString();
        // The attempts cap shown is Intellect, though Update's check lets koefAttempt reach
        // Intellect itself, e.g. Intellect 2 allows three rounds.
        txtKoefCountMax.text = player.Intellect.ToString();
    }

    /// <summary>
    /// Builds the 26 upper-case letters; each single-letter name matches a KeyCode member, which
    /// AddKoefKeyboards relies on when parsing.
    /// </summary>
    private void AddKeyboards()
    {
        listKeyboards = new List<char>();
        for(int i = 'A'; i <= 'Z'; i++)
        {
            listKeyboards.Add((char)i);
        }
    }

    /// <summary>
    /// Countdown in seconds for the running minigame; TimeUpdate ends the turn once it drops below
    /// zero.
    /// </summary>
    private float time;
    private List<char> listKeyboards;
    /// <summary>
    /// Target keys of the current round; a hit entry is replaced with KeyCode.Minus, so the round
    /// is done when all entries are Minus.
    /// </summary>
    private List<KeyCode> keyCodes;
    /// <summary>
    /// Number of keys per round and of keyboardNImage / keyboardNText tiles; the letter pool must
    /// hold at least this many letters.
    /// </summary>
    private const int COUNTKEY = 6;
    /// <summary>
    /// Ratio added per completed attack round, indexed by koefAttempt: three rounds add 0.02 + 0.03
    /// + 0.05 = 0.10. The enemy's Intellect also indexes it for its attack buff.
    /// </summary>
    private List<float> koefListAttack = new List<float>()
    {
        0.02f,0.03f,0.05f , 0.1f , 0.15f , 0.2f , 0.4f , 0.8f , 1.5f , 3f
    };
    // Коэф, при игре в защиту
    private List<float> koefListDefence = new List<float>()
    {
        0.001f,0.002f,0.005f,0.01f,0.03f,0.08f,0.12f,0.24f,0.5f,0.7f
    };
    /// <summary>
    /// Index of the last completed round in the coefficient lists.
    /// </summary>
    private int koefAttempt = -1;
    /// <summary>
    /// True while a minigame runs; when false, Update only redraws health.
    /// </summary>
    private bool isKeyboards;
    /// <summary>
    /// 1 = attack, 2 = defence, -1 = run, 0 = idle; set by GameKeyboardsStart and GameRun, reset in
    /// TimeUpdate.
    /// </summary>
    private int statusFight;

    /// <summary>
    /// Lockout after a wrong key: presses are ignored for 0.2 s.
    /// </summary>
    private float timePause = 0.2f;
    private float timeElapsed = 0;
    private bool isPause = false;
    void Update()
    {
        if (!isKeyboards)
        {
            // Health is only redrawn while no minigame runs.
            txtHP.text = Math.Round(PlayerCharacter.Health).ToString();
            hp_strip.fillAmount = PlayerCharacter.Health / PlayerCharacter.HealthMax;

            txtHPEnemy.text = Math.Round(enemy.Health).ToString();
            hp_stripEnemy.fillAmount = enemy.Health / enemy.HealthMax;

            return;
        }

        // keyCodes is null until a round is built, so isKeyboards may only be set after
        // AddKoefKeyboards; GameKeyboardsStart and GameRun keep that order.
        if (keyCodes.Count != 0)
        {
            if (isPause)
            {
                timeElapsed += Time.deltaTime;
                if (timeElapsed >= timePause)
                {
                    isPause = false;
                    timeElapsed = 0;
                }
                // The countdown advances once every frame, paused or not.
                TimeUpdate();
                return;
            }

            // Minus marks a hit slot; it is not among the A–Z letters drawn, so it is never a new
            // target.
            KeyCode keyCodeEnterPerson = KeyCode.Minus;
            // Only the first matching slot per frame is handled; the six letters are distinct, so
            // one press matches at most one slot.
            if (Input.GetKeyDown(keyCodes[0]))
            {
                AnimationKeyboard(1);
                keyCodes[0] = keyCodeEnterPerson;
            }
            else if (Input.GetKeyDown(keyCodes[1]))
            {
                AnimationKeyboard(2);
                keyCodes[1] = keyCodeEnterPerson;
            }
            else if (Input.GetKeyDown(keyCodes[2]))
            {
                AnimationKeyboard(3);
                keyCodes[2] = keyCodeEnterPerson;
            }
            else if (Input.GetKeyDown(keyCodes[3]))
            {
                AnimationKeyboard(4);
                keyCodes[3] = keyCodeEnterPerson;
            }
            else if (Input.GetKeyDown(keyCodes[4]))
            {
                AnimationKeyboard(5);
                keyCodes[4] = keyCodeEnterPerson;
            }
            else if (Input.GetKeyDown(keyCodes[5]))
            {
                AnimationKeyboard(6);
                keyCodes[5] = keyCodeEnterPerson;
            }
            else if (!Input.GetKeyDown(keyCodes[0]) && !Input.GetKeyDown(keyCodes[1]) && !Input.GetKeyDown(keyCodes[2]) 
                && !Input.GetKeyDown(keyCodes[3]) && !Input.GetKeyDown(keyCodes[4]) && !Input.GetKeyDown(keyCodes[5])
                && Input.anyKeyDown)
            {
                // A key down that matched none of the six slots starts the lockout.
                isPause = true;
            }
        }


        // One distinct value means all six entries are equal; a fresh round holds six distinct
        // letters, so this is only reached after every slot was hit and set to Minus.
        if (keyCodes.ToHashSet().Count == 1)
        {
            // Побег удачен, то откатываем на маркер от enemy
            if (statusFight == -1)
            {
                // Successful run: the player loses 20% of current health when HealthMax is 30,
                // else 70%, so 50 health becomes 15, then the battle ends at the enemy's Position.
                PlayerCharacter.Health -= (PlayerCharacter.HealthMax == 30) ? PlayerCharacter.Health * 0.2f : PlayerCharacter.Health * 0.7f;
                GameOver(enemy.Position);
                return;
            }

            // Rounds are capped by the list size (koefAttempt up to 9) and by Intellect; with
            // koefAttempt starting at -1, Intellect 2 allows indices 0, 1 and 2.
            if (koefAttempt < koefListAttack.Count - 1)
            {
                if (koefAttempt < player.Intellect)
                {
                    koefAttempt++;
                    txtKoefCount.text = (koefAttempt + 1).ToString();
                    // Attack mode draws from the attack list, defence mode from the defence list;
                    // two attack rounds take Ratio 0 to 0.05, shown as 5%.
                    player.Ratio += (statusFight == 1) ? koefListAttack[koefAttempt] : koefListDefence[koefAttempt];
                    txtRatio.text = $"{Math.Round(player.Ratio * 100, 2)}%";

                    // A fresh set of six letters starts the next round without resetting the
                    // countdown.
                    AddKoefKeyboards(GetHeshSetKeyboards());
                }
                else
                {
                    // Input stops here (every slot is spent) but the countdown runs on to the time-out.
                }
            }
        }

        TimeUpdate();
    }

    /// <summary>
    /// Counts the minigame time down and, once below zero, applies the result for statusFight, then
    /// resets the minigame state and the tiles.
    /// </summary>
    private void TimeUpdate()
    {
        time -= Time.deltaTime;
        txtTime.text = Math.Round(time, 1).ToString();
        if (time < 0)
        {
            txtTime.text = "0.0";
            // Reset so the next minigame starts from the first coefficient.
            koefAttempt = -1;
            isKeyboards = false;

            switch (statusFight)
            {
                case 1:
                    // Attack is raised by the collected Ratio before the attack animation, which
                    // later deals player.Attack as damage; IsAttackPlayerAnimationEnd takes the
                    // raise back, so it lasts this attack only.
                    attackRatio = player.Attack * player.Ratio;
                    player.Attack += attackRatio;
                    AnimationPlayer();
                    break;
                case 2:
                    if (OnMotionCompleted != null) OnMotionCompleted(this, EventArgs.Empty);
                    // Defense is capped at 0.7: 0.5 + 0.3 gives 0.7, 0.5 + 0.1 gives 0.6; the
                    // raise is not undone here, so it carries into later turns.
                    if (player.Defense + player.Ratio >= 0.7f)
                    {
                        player.Defense = 0.7f;
                    }
                    else
                    {
                        player.Defense += player.Ratio;
                    }
                    break;
                case -1:
                    // Failed run: the penalty is a tenth of the gap between the two max healths,
                    // so 80 against 50 costs 3.
                    PlayerCharacter.Health -= Math.Abs(enemy.HealthMax - PlayerCharacter.HealthMax) / 10;
                    if(OnMotionCompleted != null) OnMotionCompleted(this,EventArgs.Empty);
                    break;
            }
            // Attack and defence, not run, grant one mana and update the magic slot's timers.
            switch (statusFight)
            {
                case 1:
                case 2:
                    player.Mana += 1;
                    magicSlot.UpdateCollbackTime();               
                    break;
            }
            statusFight = 0;
            canvasKoef.gameObject.SetActive(false);
            txtKoefCount.text = 0.ToString();
            // Drops the ratio gained from keys back to the spell-driven base.
            player.Ratio = ratioTime;
            AnimationKeyboardClear();
        }
    }

    // Обновление состояния по Slots
    // Если true, то с каждое попадание по player-у длительность заклинаний будет обновляться (только по урону)
    // Если false, то с каждым стартом от player-а длительность заклинаний будет обновляться (независимо)
    private void MagicGuinUpdate(bool isTimeOut)
    {
        // Walks the three slots, skipping empty ones. Since undoing happens only when Step is
        // exactly 0, a later tick that takes Step below zero does not undo the spell again, and
        // its icons are removed.
        for (int i = 0; i < stepSlot.Count; i++)
        {
            if (stepSlot[i] != null)
            {
                if (isTimeOut)
                {
                    foreach (MagicInfoType magicInfoType in stepSlot[i].DamageMagic.magicInfoTypeAndDamageProc.Keys)
                    {
                        UpdateStatusDamageMagic(stepSlot[i].Step, magicInfoType);
                    }

                    if (stepSlot[i].Step == 0)
                    {
                        SpellActivateBonus(stepSlot[i], false, i);
                    }
                }
                else
                {
                    stepSlot[i].Step--;
                }
            }
        }
    }

    [Header("MagicSlot: слоты для магии")]
    [SerializeField] private MagicSlot magicSlot;
    /// <summary>
    /// Kept per battle, like the player copy the spells change, so a spell still active when a
    /// fight ends is not undone on the next fight's stats.
    /// </summary>
    private List<MagicInfo> stepSlot = new List<MagicInfo>() { null, null, null };
    /// <summary>
    /// Per slot, the flat Attack amount an AttackUpdate spell added, so expiry subtracts exactly
    /// that: 150 on Attack 10 adds 5 and later removes 5.
    /// </summary>
    private Dictionary<int, float> stepReturns = new Dictionary<int, float>();

    #region Button
    /// <summary>
    /// Событие при нажатии на кнопку
    /// </summary>
    public void ButtonRun()
    {
        this.GameRun();
    }

    /// <summary>
    /// Событие при нажатии на кнопку
    /// </summary>
    public void ButtonAttack()
    {
        this.GameKeyboardsStart(true);
    }

    /// <summary>
    /// Событие при нажатии на кнопку
    /// </summary>
    public void ButtonDefence()
    {
        this.GameKeyboardsStart(false);
    }

    #endregion

    /// <summary>
    /// C# events can only be raised inside this class; every raise here passes this as sender,
    /// which the handlers check is not null.
    /// </summary>
    public event EventHandler OnMotionCompleted;
    public event EventHandler OnMotionCompletedEnemy;

    /// <summary>
    /// Если атака, то isAttackPlus=true, если атакуют другие, то isAttackPlus=false
    /// </summary>
    private void GameKeyboardsStart(bool isAttackPlus)
    {
        canvasKoef.gameObject.SetActive(true);
        txtKoefCount.text = 0.ToString();
        txtKoefCountMax.text = player.Intellect.ToString();
        isEnabledButton(false);

        AddKoefKeyboards(GetHeshSetKeyboards());

        // The length comes from the time text set by the player-turn handler; if it fails to
        // parse, TryParse leaves time at 0 and the next frame ends the turn.
        float.TryParse(txtTime.text, out time);
        isKeyboards = true;
        statusFight = isAttackPlus ? 1 : 2;
    }

    /// <summary>
    /// Run mode uses a fixed 10 s and no coefficient panel: hitting all six keys escapes, a
    /// time-out applies the health penalty.
    /// </summary>
    private void GameRun()
    {
        isEnabledButton(false);
        AddKoefKeyboards(GetHeshSetKeyboards());
        time = 10;
        isKeyboards = true;
        statusFight = -1;

    }

    /// <summary>
    /// Converts each letter to KeyCode by enum name, so a name that is not a KeyCode member would
    /// make Enum.Parse throw.
    /// </summary>
    private  void AddKoefKeyboards(HashSet<string> setKeyboards)
    {
        List<string> listSetKeyboard = setKeyboards.ToList();
        keyCodes = new List<KeyCode>();
        for (int i = 0; i < listSetKeyboard.Count; i++)
        {
            keyCodes.Add((KeyCode)System.Enum.Parse(typeof(KeyCode), listSetKeyboard[i]));
        }
        AnimationKeyboardStart();
    }

    /// <summary>
    /// posWithOne is 1-based to match the keyboard1Image to keyboard6Image names.
    /// </summary>
    private  void AnimationKeyboard(int posWithOne)
    {
        GameObject.Find($"keyboard{posWithOne}Image").GetComponent<Image>().color = Color_UI.ColorGameBackKeyboardActive;
    }

    private  void AnimationKeyboardClear()
    {
        for(int i = 1; i <= COUNTKEY; i++)
        {
            GameObject.Find($"keyboard{i}Image").GetComponent<Image>().color = Color_UI.ColorGameOriginPerson;
            GameObject.Find($"keyboard{i}Text").GetComponent<TextMeshProUGUI>().text = " ";
        }
    }

    private  void AnimationKeyboardStart()
    {
        for (int i = 1; i <= COUNTKEY; i++)
        {
            GameObject.Find($"keyboard{i}Image").GetComponent<Image>().color = Color_UI.ColorGameBackKeyboard;
            // keyCodes must hold at least COUNTKEY entries here.
            GameObject.Find($"keyboard{i}Text").GetComponent<TextMeshProUGUI>().text = keyCodes[i-1].ToString();
        }
    }

    /// <summary>
    /// Draws random letters until six distinct ones collect; the set drops repeats, so the loop
    /// ends only if the pool holds at least six letters.
    /// </summary>
    private  HashSet<string> GetHeshSetKeyboards()
    {
        HashSet<string> setKeyboards = new HashSet<string>();
        System.Random random = new System.Random();
        while(setKeyboards.Count != COUNTKEY)
        {
            setKeyboards.Add(listKeyboards[random.Next(0, listKeyboards.Count)].ToString());
        }

        return setKeyboards;
    }

    #region Player
    // Анимация Player
    private  void AnimationPlayer()
    {
        // The loop moves the sprite in 0.05 steps within this one call, so the player jumps to 2
        // units left of the enemy before the animation starts.
        while (playerPos.position.x < spriteEnemy.transform.position.x - 2)
        {
            playerPos.position += new Vector3(0.05f, 0, 0);
        }

        playerAnimator.SetBool("isAttack", true);
    }
    public  void IsAttackPlayerAnimationStart()
    {
        // Attack here already includes the raise from TimeUpdate.
        DamageEnemy(player.Attack);
    }

    public  void DamageEnemy(float attack)
    {
        renderEnemy.color = Color_UI.ColorGameHIT;
        GameObject canvas = GameObject.Find("Interface_Enemy");
        // NextDouble lies in [0, 1), so Defense 0.25 blocks about a quarter of hits and Defense 0
        // still blocks when the roll is exactly 0.
        if (new System.Random().NextDouble() <= enemy.Defense)
        {
            AddTextDamageBlock(canvas, posMonsterStart);
        }
        else
        {
            AddTextDamage(canvas, attack, posMonsterStart);
            enemy.Health -= attack;
            if (enemy.Health <= 0)
            {
                // On a kill the enemy's Exp is stored, the player is saved at the origin and scene
                // 1 is loaded.
                PlayerCharacter.IsExpUpgrade = enemy.Exp;
                SaveDataPlayer(new Vector3(0, 0, 0));

                PlayerCharacter.SetExpAnimation(true);
                SceneManager.LoadScene(1);
                SceneManager.MoveGameObjectToScene(enemyButtles[0].Obj, SceneManager.GetActiveScene());
            }
        }  
    }

    private static void SaveDataPlayer(Vector3 vector3)
    {
        // SaveChanges runs before the position is set, then the data is written with
        // BinarySerializer.
        DataPlayerSerializer dataPlayer = new DataPlayerSerializer();
        dataPlayer.SaveChanges();
        dataPlayer.InitPositionPlayer(vector3.x, vector3.y, vector3.z);
        BinarySerializer.SerializePlayer(dataPlayer);      
    }

    /// <summary>
    /// Applies (isActivate true) or undoes (false) each effect of the spell, with values as
    /// percentages except Health and Freezing. Returns false if the spell has no effects or if it
    /// meets an effect type not in the switch, which returns at once and leaves the following
    /// effects unapplied.
    /// </summary>
    public  bool SpellActivateBonus(MagicInfo magicInfo,bool isActivate,int useSlot)
    {
        // Sign for effects that are undone by subtraction.
        int pl = isActivate ? 1 : -1;
        float step = 0;
        var keys = magicInfo.DamageMagic.magicInfoTypeAndDamageProc.Keys;
        
        foreach (MagicInfoType key in keys)
        {
            Debug.Log($"{key}  {keys.Count}: {magicInfo.DamageMagic.magicInfoTypeAndDamageProc[key]}");
            switch (key)
            {
                // Урон
                case MagicInfoType.AttackProc:
                    // Direct damage and healing happen only on cast; on expiry they are skipped
                    // and the loop goes on to undo the spell's other effects.
                    if (!isActivate) break;
                    DamageEnemy(player.Attack * (magicInfo.DamageMagic.magicInfoTypeAndDamageProc[key] / 100.0f));
                    StartCoroutine(TextUpAnimation());
                    break;
                // Усиление атаки
                case MagicInfoType.AttackUpdate:
                    // On expiry the amount saved at activation is read back, or 0 if none; on
                    // activation it is recomputed from the percentage: 150 on Attack 10 gives 15 -
                    // 10 = 5.
                    stepReturns.TryGetValue(useSlot, out step);

                    if (isActivate)
                    {
                        step = player.Attack * (magicInfo.DamageMagic.magicInfoTypeAndDamageProc[key] / 100.0f) - player.Attack;
                        stepReturns[useSlot] = step;
                    }

                    player.Attack += step * pl;

                    InitTextUpgrade(0, player.Attack.ToString());
                    break;
                // Защита
                case MagicInfoType.DefenseUpdate:

                    // Percent points: 10 adds 0.1 to Defense, and expiry subtracts the same 0.1;
                    // no 0.7 cap applies here.
                    player.Defense += (magicInfo.DamageMagic.magicInfoTypeAndDamageProc[key] / 100.0f) * pl;
                    InitTextUpgrade(1, $"{Math.Round(player.Defense * 100, 2)}%");
                    break;
                // Здоровье
                case MagicInfoType.Health:
                    if (!isActivate) break;
                    // Heals the flat value, capped at HealthMax.
                    PlayerCharacter.Health += magicInfo.DamageMagic.magicInfoTypeAndDamageProc[key];
                    if (PlayerCharacter.Health >= PlayerCharacter.HealthMax) PlayerCharacter.Health = PlayerCharacter.HealthMax;
                    break;
                // Увеличение коэфициент
                case MagicInfoType.KoefUp:
                    // Changes the base ratioTime too, so the bonus survives TimeUpdate's per-turn
                    // reset until the spell is undone.
                    ratioTime += (magicInfo.DamageMagic.magicInfoTypeAndDamageProc[key] / 100.0f) * pl;
                    player.Ratio = ratioTime;
                    InitTextUpgrade(2, $"{Math.Round(player.Ratio * 100, 2)}%");
                    break;
                // Заморозка
                case MagicInfoType.Freezing:
                    if (!isActivate) break;
                    renderEnemy.color = Color_UI.ColorGameFreezing;
                    // The value counts turns: 3 gives Rollback 2, so the enemy's next two turns
                    // are skipped.
                    enemy.Rollback = magicInfo.DamageMagic.magicInfoTypeAndDamageProc[MagicInfoType.Freezing] - 1;
                    break;

                default: return false;
            }
            // Records the spell in its slot and draws or updates its icon from the current Step.
            if (isActivate)
            {
                stepSlot[useSlot] = magicInfo;
                UpdateStatusDamageMagic(stepSlot[useSlot].Step, key);
            }
        }

        if(keys.Count == 0) return false;
        return true;
    }

    /// <summary>
    /// One icon per effect type, named DamageMagic plus the type: created when missing and Step
    /// above 0, its counter updated while Step is above 0, destroyed at 0 or below. Slots with the
    /// same effect share an icon.
    /// </summary>
    private static void UpdateStatusDamageMagic(int step, MagicInfoType key)
    {
        Transform canvasMagic = AssetsPFImageMagic.Instance.GetContent();
        Transform status = canvasMagic.Find($"DamageMagic{key}");
        if (status == null)
        {
            if(step > 0)
            {
                Transform transform = Instantiate(AssetsPFImageMagic.Instance.pfImageMagic, canvasMagic.position, Quaternion.identity, canvasMagic);
                transform.name = $"DamageMagic{key}";
                transform.GetComponent<Image>().sprite = DamageMagic.GetSprite(key);
                transform.transform.Find("Rollback").GetComponent<TextMeshProUGUI>().text = step.ToString();
            }
        }
        else
        {
            if(step > 0)
            {
                status.transform.Find("Rollback").GetComponent<TextMeshProUGUI>().text = step.ToString();
            }
            else
            {
                Destroy(status.gameObject);
            }
        }
    }

    /// <summary>
    /// 0 = attack, 1 = defence, 2 = ratio text; other values change nothing.
    /// </summary>
    private void InitTextUpgrade(int n, string value)
    {
        Debug.Log($"{txtAttack.text} и {value}");
        switch (n)
        {
            default: break;
            case 0:
                txtAttack.text = value;
                break;
            case 1:
                txtDefense.text = value;
                break;
            case 2:
                txtRatio.text = value;
                break;
        }
    }

    /// <summary>
    /// Returns the player, takes back attackRatio, restores the enemy's tint (frozen while Rollback
    /// is above 0) and removes the newest label.
    /// </summary>
    public  void IsAttackPlayerAnimationEnd()
    {
        playerPos.position = posStart;
        player.Attack -= attackRatio;
        renderEnemy.color = (enemy.Rollback > 0) ? Color_UI.ColorGameFreezing : Color_UI.ColorGameOriginPerson;
        Destroy(textDamage);
    }

    private  void AddTextDamage(GameObject canvas, float attack, Vector3 pos)
    {
        TextMeshProUGUI txt = GetTextObject(canvas);
        txt.text = $"- {Math.Round(attack, 2)} xp";
        txt.color = Color_UI.ColorGameTextDamage;
        // The label sits 0.5 right of and 1.5 above the given position.
        txt.transform.position = pos + new Vector3(0.5f, 1.5f, 0);
        txt.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Creates an object under the canvas and stores it in textDamage, replacing the earlier
    /// reference.
    /// </summary>
    private  TextMeshProUGUI GetTextObject(GameObject canvas)
    {
        this.textDamage = new GameObject();
        textDamage.name = "damageHP";
        textDamage.transform.parent = canvas.transform;
        return textDamage.AddComponent<TextMeshProUGUI>();
    }

    private  IEnumerator TextUpAnimation()
    {
        // After half a second the enemy's tint and the spell's damage label are cleared, since no
        // attack animation ends this hit.
        yield return new WaitForSeconds(0.5f);
        renderEnemy.color = enemy.Rollback > 0 ? Color_UI.ColorGameFreezing : Color_UI.ColorGameOriginPerson;
        Destroy(textDamage);
    }

    private void AddTextDamageBlock(GameObject canvas, Vector3 pos)
    {
        TextMeshProUGUI txt = GetTextObject(canvas);
        txt.text = "Блок";
        txt.color = Color_UI.ColorGameHIT;
        txt.transform.position = pos + new Vector3(0.5f, 1.5f, 0);
        txt.transform.localScale = Vector3.one;
    }
    #endregion

    #region Enemy

    // Анимация Enemy
    private  void AnimationEnemy()
    {
        // Same single-call movement as the player's, ending 2 units right of the player.
        while (enemyPos.position.x > spritePlayer.transform.position.x + 2)
        {
            enemyPos.position -= new Vector3(0.05f, 0, 0);
        }

        enemyAnimator.SetBool("isAttack", true);
    }

    public  void IsAttackEnemyAnimationStart()
    {
        renderPlayer.color = Color_UI.ColorGameHIT;
        GameObject canvas = GameObject.Find("Interface_Player");
        float attack = enemy.Attack;
        double blockRoll = new System.Random().NextDouble();
        Debug.Log($"{player.Defense} = зашита игрока!");
        // Blocked when the roll is at most player.Defense; either way spells are then ticked with
        // isTimeOut true.
        if (blockRoll <= player.Defense)
        {           
            AddTextDamageBlock(canvas, posStart);
            MagicGuinUpdate(true);
            return;
        }
        AddTextDamage(canvas, attack, posStart);
        PlayerCharacter.Health -= enemy.Attack;
        // Health at or below 0 ends the battle with the player saved at the origin.
        if (PlayerCharacter.Health <= 0)
        {
            GameOver(new Vector3(0f, 0f, 0f));
        }
        MagicGuinUpdate(true);
    }

    public  void IsAttackEnemyAnimationEnd()
    {
        enemyPos.position = posMonsterStart;
        renderPlayer.color = Color_UI.ColorGameOriginPerson;
        Destroy(textDamage);
    }
    #endregion

    #region Переходы
    /// <summary>
    /// Clears the enemy's attack flag and hands the turn to the player.
    /// </summary>
    public  void PerehodEnemy()
    {
        enemyAnimator.SetBool("isAttack", false);
        if (OnMotionCompletedEnemy != null) OnMotionCompletedEnemy(this, EventArgs.Empty);
    }

    /// <summary>
    /// Clears the player's attack flag and hands the turn to the enemy.
    /// </summary>
    public  void PerehodPlayer()
    {
        playerAnimator.SetBool("isAttack", false);
        if (OnMotionCompleted != null) OnMotionCompleted(this, EventArgs.Empty);
    }


    #endregion

    /// <summary>
    /// Enables or disables the three action buttons and the magic slot buttons together.
    /// </summary>
    private void isEnabledButton(bool isAttackPlayer)
    {
        butAttack.GetComponent<Button>().interactable = isAttackPlayer;
        butDefense.GetComponent<Button>().interactable = isAttackPlayer;
        butRun.GetComponent<Button>().interactable = isAttackPlayer;

        magicSlot.isEnabledButtonMagic(isAttackPlayer);
    }

    /// <summary>
    /// Clears the stored enemy entry, saves the player at the given position, loads scene 1 and
    /// moves the enemy entry's object into the active scene.
    /// </summary>
    private  void GameOver(Vector3 vector)
    {
        enemyButtles[0].Enemies = null;
        SaveDataPlayer(vector);
        SceneManager.LoadScene(1);
        SceneManager.MoveGameObjectToScene(enemyButtles[0].Obj, SceneManager.GetActiveScene());
    }
}
