/*
 * Runs the character-stat screen, where talent points are spent on attack, defence, mana,
 * intellect and luck before being committed. CanvasActivate loads a working Player and snapshots
 * the current talent levels. The upgrade handlers then spend from talantTemp and raise stats on
 * that Player, while Update recolours each button every frame from the points left. ResetUpgrade
 * rolls levels, points and stats back to the snapshot, and EnterUpgrade writes points and stats
 * into PlayerCharacter and takes a new snapshot. Each talent tuple is used as level, stat bonus
 * per level and price, with a price of -1 marking the top level; mana instead stops at
 * PlayerCharacter.ManaMax.
 */
using Assets.Characters.Player;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SpecificationsInterface : MonoBehaviour
{
    [SerializeField]
    private Canvas canvasSpecific;
    [SerializeField]
    private TextMeshProUGUI txtTalant;
    [SerializeField]
    private TextMeshProUGUI txtTypeCharacter;
    [SerializeField]
    private TextMeshProUGUI txtLevelCharacter;
    [SerializeField]
    private TextMeshProUGUI txtLevelCharacterPrice;
    [SerializeField]
    private TextMeshProUGUI txtDescriptionCharacter;
    /// <summary>
    /// Talent levels captured by InitPlayer. ResetUpgrade writes them back, so they mark the point
    /// a reset returns to.
    /// </summary>
    private int lvlAttack;
    private int lvlDefence;
    private int lvlMana;
    private int lvlIntellect;
    private int lvlLucky;
    /// <summary>
    /// Indexed by the positionListCharacter argument of CharacterHelp: 0 attack, 1 defence, 2 mana,
    /// 3 intellect, 4 luck.
    /// </summary>
    private List<string> listDescription = new List<string> { "Атака - насколько сильно вы бьете монстра. Если атака будет меньше защиты монстра, то вы не пробьете его и тем самым потеряете время.",
    "Защита - блокирует урон от атак, чем выше защита тем сложнее умереть.",
    "Мана - основа жизни, с помощью нее вы можете наносить сильные заклинания и большой урон врагу.",
    "Интеллект - решает выши возможности при битве с монстром, чем вы умнее тем больше вы сможете.\n\r" +
    "Но быть слишком умным, не всегда хорошо.",
    "Удача - забавный фактор, может помочь в любом месте."};

    [SerializeField]
    private GameObject attackButton;
    [SerializeField]
    private TextMeshProUGUI txtAttackPrev;
    [SerializeField]
    private TextMeshProUGUI txtAttackNext;
    [SerializeField]
    private GameObject defenceButton;
    [SerializeField]
    private TextMeshProUGUI txtDefencePrev;
    [SerializeField]
    private TextMeshProUGUI txtDefenceNext;
    [SerializeField]
    private GameObject manaButton;
    [SerializeField]
    private TextMeshProUGUI txtManaPrev;
    [SerializeField]
    private TextMeshProUGUI txtManaNext;
    [SerializeField]
    private GameObject intellectButton;
    [SerializeField]
    private TextMeshProUGUI txtIntellectPrev;
    [SerializeField]
    private TextMeshProUGUI txtIntellectNext;
    [SerializeField]
    private GameObject luckyButton;
    [SerializeField]
    private TextMeshProUGUI txtLuckyPrev;
    [SerializeField]
    private TextMeshProUGUI txtLuckyNext;
    /// <summary>
    /// The upgrade handlers raise stats on this object, and EnterUpgrade copies them into
    /// PlayerCharacter.
    /// </summary>
    private Player player;
    /// <summary>
    /// Talent points left while upgrades are pending. The handlers subtract prices from it, and
    /// EnterUpgrade stores it in PlayerTalants.CountTalant.
    /// </summary>
    private int talantTemp;
    private string MAX = "MAX";

    void Update()
    {
        // Runs every frame, so a button's colour always follows whether
        // PlayerTalants.IsLevelUpgrade allows the next level with the points now in talantTemp.
        // The upgrade handlers read that colour as their gate, and the active colour they set
        // lasts only until this runs again. Indices here run 1 to 5, one above the description
        // indices.
        txtTalant.text = talantTemp.ToString();
        attackButton.GetComponent<Image>().color = PlayerTalants.IsLevelUpgrade(1, talantTemp) ? Color_UI.ColorSpeceficDefault : Color_UI.ColorSpeceficBlock;
        defenceButton.GetComponent<Image>().color = PlayerTalants.IsLevelUpgrade(2, talantTemp) ? Color_UI.ColorSpeceficDefault : Color_UI.ColorSpeceficBlock;
        manaButton.GetComponent<Image>().color = PlayerTalants.IsLevelUpgrade(3, talantTemp) ? Color_UI.ColorSpeceficDefault : Color_UI.ColorSpeceficBlock;
        intellectButton.GetComponent<Image>().color = PlayerTalants.IsLevelUpgrade(4, talantTemp) ? Color_UI.ColorSpeceficDefault : Color_UI.ColorSpeceficBlock;
        luckyButton.GetComponent<Image>().color = PlayerTalants.IsLevelUpgrade(5, talantTemp) ? Color_UI.ColorSpeceficDefault : Color_UI.ColorSpeceficBlock;
    }

    public void CanvasActivate()
    {
        // The new Player is used only to call GetPlayer on it in InitPlayer. Points and text are
        // rebuilt from PlayerTalants each time this runs, even when it closes the tab.
        player = new Player();
        InitPlayer();
        talantTemp = PlayerTalants.CountTalant;
        InitTextCharacter();
        // 0 selects this tab in TabsSkills.Update; -1, when the canvas is already active, closes
        // it.
        TabsSkills.isActivateCanvas = canvasSpecific.gameObject.activeSelf ? -1 : 0;
    }

    private void InitPlayer()
    {
        player = player.GetPlayer();
        lvlAttack = PlayerTalants.LvlAttack.Item1;
        lvlDefence = PlayerTalants.LvlDefence.Item1;
        lvlMana = PlayerTalants.LvlMana.Item1;
        lvlIntellect = PlayerTalants.LvlIntellect.Item1;
        lvlLucky = PlayerTalants.LvlLucky.Item1;
        // Buttons at the top level are disabled before any text is drawn.
        IsButtonValidate();
    }

    private void InitTextCharacter()
    {
        txtAttackPrev.text = player.Attack.ToString();
        // The next value is the current stat plus the per-level bonus in Item2. For example,
        // attack 10 with Item2 3 shows 10 and 13. A price of -1 in Item3 shows MAX instead.
        txtAttackNext.text = PlayerTalants.LvlAttack.Item3 != -1 ? (player.Attack + PlayerTalants.LvlAttack.Item2).ToString() : MAX;

        // Defence is a fraction shown as a percentage: 0.25 becomes 25%, and with a bonus of 0.05
        // the next value rounds 30 and shows 30%.
        txtDefencePrev.text = $"{Math.Round(player.Defense * 100f)}%";
        txtDefenceNext.text = PlayerTalants.LvlDefence.Item3 != -1 ? $"{Math.Round((player.Defense + PlayerTalants.LvlDefence.Item2) * 100f)}%" : MAX;

        txtManaPrev.text = player.Mana.ToString();
        // Mana decides MAX by comparing with PlayerCharacter.ManaMax rather than by the price, as
        // ManaUpgrade and IsButtonValidate also do.
        txtManaNext.text = player.Mana < PlayerCharacter.ManaMax ? (player.Mana + PlayerTalants.LvlMana.Item2).ToString() : MAX;

        txtIntellectPrev.text = player.Intellect.ToString();
        txtIntellectNext.text = PlayerTalants.LvlIntellect.Item3 != -1 ? (player.Intellect + PlayerTalants.LvlIntellect.Item2).ToString() : MAX;

        txtLuckyPrev.text = $"{player.Lucky}%";
        txtLuckyNext.text = PlayerTalants.LvlLucky.Item3 != -1 ? $"{player.Lucky + PlayerTalants.LvlLucky.Item2}%" : MAX;
    }

    public void MouseEventEnterCharacterAttack()
    {
        // Hovering shows the current level, the stat name, its description and the next price, or
        // MAX at the top level.
        CharacterHelp(PlayerTalants.LvlAttack.Item1, "Атака", 0, PlayerTalants.LvlAttack.Item3 == -1 ? MAX : $"{PlayerTalants.LvlAttack.Item3}");
    }

    public void MouseEventEnterCharacterDefence()
    {
        CharacterHelp(PlayerTalants.LvlDefence.Item1, "Защита", 1, PlayerTalants.LvlDefence.Item3 == -1 ? MAX : $"{PlayerTalants.LvlDefence.Item3}");
    }

    public void MouseEventEnterCharacterMana()
    {
        CharacterHelp(PlayerTalants.LvlMana.Item1, "Мана", 2, player.Mana >= PlayerCharacter.ManaMax ? MAX : $"{PlayerTalants.LvlMana.Item3}");
    }

    public void MouseEventEnterCharacterIntellect()
    {
        CharacterHelp(PlayerTalants.LvlIntellect.Item1, "Интеллект", 3, PlayerTalants.LvlIntellect.Item3 == -1 ? MAX : $"{PlayerTalants.LvlIntellect.Item3}");
    }

    public void MouseEventEnterCharacterLucky()
    {
        CharacterHelp(PlayerTalants.LvlLucky.Item1, "Удача", 4, PlayerTalants.LvlLucky.Item3 == -1 ? MAX : $"{PlayerTalants.LvlLucky.Item3}");
    }

    private void CharacterHelp(int lvl, string textType, int positionListCharacter, string price)
    {
        // Levels are stored from 0, so a stored level of 0 is shown as 1.
        txtLevelCharacter.text = $"{lvl + 1} уровень";
        txtLevelCharacterPrice.text = price;
        txtTypeCharacter.text = textType;
        txtDescriptionCharacter.text = listDescription[positionListCharacter];
    }

    public void AttackUpgrade()
    {
        // The colour Update assigned is the gate: a click on a button coloured as blocked does
        // nothing.
        if (attackButton.GetComponent<Image>().color == Color_UI.ColorSpeceficBlock) return;
        // The price is taken from the current level, before the tuple is rewritten below.
        talantTemp -= PlayerTalants.LvlAttack.Item3;
        attackButton.GetComponent<Image>().color = Color_UI.ColorSpeceficActive;
        player.Attack += PlayerTalants.LvlAttack.Item2;
        // Only the level is advanced here. The bonus and price used below are read back from
        // PlayerTalants after this assignment rather than taken from the tuple written here.
        PlayerTalants.LvlAttack = (PlayerTalants.LvlAttack.Item1 + 1,0,0);
        txtAttackPrev.text = player.Attack.ToString();

        // At the top level the button is disabled, so no further level can be bought through it.
        if (PlayerTalants.LvlAttack.Item3 == -1)
        {
            txtAttackNext.text = MAX;
            attackButton.GetComponent<Button>().interactable = false;
            CharacterHelp(PlayerTalants.LvlAttack.Item1, "Атака", 0, MAX);
        }
        else
        {
            txtAttackNext.text = (player.Attack + PlayerTalants.LvlAttack.Item2).ToString();
            CharacterHelp(PlayerTalants.LvlAttack.Item1, "Атака", 0, $"{PlayerTalants.LvlAttack.Item3}");
        }
    }

    public void DefenceUpgrade()
    {
        if (defenceButton.GetComponent<Image>().color == Color_UI.ColorSpeceficBlock) return;
        // Same sequence as AttackUpgrade, with the defence fraction shown as a rounded percentage.
        talantTemp -= PlayerTalants.LvlDefence.Item3;
        defenceButton.GetComponent<Image>().color = Color_UI.ColorSpeceficActive;
        player.Defense += PlayerTalants.LvlDefence.Item2;
        PlayerTalants.LvlDefence = (PlayerTalants.LvlDefence.Item1 + 1, 0, 0);
        txtDefencePrev.text = $"{Math.Round(player.Defense * 100f)}%";

        if (PlayerTalants.LvlDefence.Item3 == -1)
        {
            txtDefenceNext.text = MAX;
            defenceButton.GetComponent<Button>().interactable = false;
            CharacterHelp(PlayerTalants.LvlDefence.Item1, "Защита", 1, MAX);
        }
        else
        {
            txtDefenceNext.text = $"{Math.Round((player.Defense + PlayerTalants.LvlDefence.Item2) * 100f)}%";
            CharacterHelp(PlayerTalants.LvlDefence.Item1, "Защита", 1, $"{PlayerTalants.LvlDefence.Item3}");
        }
    }

    public void ManaUpgrade()
    {
        if (manaButton.GetComponent<Image>().color == Color_UI.ColorSpeceficBlock) return;
        talantTemp -= PlayerTalants.LvlMana.Item3;
        manaButton.GetComponent<Image>().color = Color_UI.ColorSpeceficActive;
        player.Mana += PlayerTalants.LvlMana.Item2;
        PlayerTalants.LvlMana = (PlayerTalants.LvlMana.Item1 + 1, 0, 0);
        txtManaPrev.text = player.Mana.ToString();

        // Mana ends at PlayerCharacter.ManaMax rather than at a -1 price, so a value at or above
        // the cap counts as the top level.
        if (player.Mana >= PlayerCharacter.ManaMax)
        {
            txtManaNext.text = MAX;
            manaButton.GetComponent<Button>().interactable = false;
            CharacterHelp(PlayerTalants.LvlMana.Item1, "Мана", 2, MAX);
        }
        else
        {
            txtManaNext.text = (player.Mana + PlayerTalants.LvlMana.Item2).ToString();
            CharacterHelp(PlayerTalants.LvlMana.Item1, "Мана", 2, $"{PlayerTalants.LvlMana.Item3}");
        }
    }

    public void IntellectUpgrade()
    {
        if (intellectButton.GetComponent<Image>().color == Color_UI.ColorSpeceficBlock) return;
        // Same sequence as AttackUpgrade, applied to intellect.
        talantTemp -= PlayerTalants.LvlIntellect.Item3;
        intellectButton.GetComponent<Image>().color = Color_UI.ColorSpeceficActive;
        player.Intellect += PlayerTalants.LvlIntellect.Item2;
        PlayerTalants.LvlIntellect = (PlayerTalants.LvlIntellect.Item1 + 1, 0, 0);
        txtIntellectPrev.text = player.Intellect.ToString();

        if (PlayerTalants.LvlIntellect.Item3 == -1)
        {
            txtIntellectNext.text = MAX;
            intellectButton.GetComponent<Button>().interactable = false;
            CharacterHelp(PlayerTalants.LvlIntellect.Item1, "Интеллект", 3, MAX);
        }
        else
        {
            txtIntellectNext.text = (player.Intellect + PlayerTalants.LvlIntellect.Item2).ToString();
            CharacterHelp(PlayerTalants.LvlIntellect.Item1, "Интеллект", 3, $"{PlayerTalants.LvlIntellect.Item3}");
        }
    }

    public void LuckyUpgrade()
    {
        if (luckyButton.GetComponent<Image>().color == Color_UI.ColorSpeceficBlock) return;
        // Luck is added as whole points and shown with a percent sign.
        talantTemp -= PlayerTalants.LvlLucky.Item3;
        luckyButton.GetComponent<Image>().color = Color_UI.ColorSpeceficActive;
        player.Lucky += PlayerTalants.LvlLucky.Item2;
        PlayerTalants.LvlLucky = (PlayerTalants.LvlLucky.Item1 + 1, 0, 0);
        txtLuckyPrev.text = $"{player.Lucky}%";

        if (PlayerTalants.LvlLucky.Item3 == -1)
        {
            txtLuckyNext.text = MAX;
            luckyButton.GetComponent<Button>().interactable = false;
            CharacterHelp(PlayerTalants.LvlLucky.Item1, "Удача", 4, MAX);
        }
        else
        {
            txtLuckyNext.text = $"{player.Lucky + PlayerTalants.LvlLucky.Item2}%";
            CharacterHelp(PlayerTalants.LvlLucky.Item1, "Удача", 4, $"{PlayerTalants.LvlLucky.Item3}");
        }
    }

    public void ResetUpgrade()
    {
        // Restores the levels captured by InitPlayer with zeroed bonus and price. The points come
        // from PlayerTalants.CountTalant, which EnterUpgrade last wrote.
        PlayerTalants.LvlAttack = (lvlAttack, 0, 0);
        PlayerTalants.LvlDefence = (lvlDefence, 0, 0);
        PlayerTalants.LvlMana = (lvlMana, 0, 0);
        PlayerTalants.LvlIntellect = (lvlIntellect, 0, 0);
        PlayerTalants.LvlLucky = (lvlLucky, 0, 0);
        talantTemp = PlayerTalants.CountTalant;
        // Stats are reloaded through GetPlayer before the buttons and text are rebuilt from the
        // restored levels.
        player = player.GetPlayer();

        IsButtonValidate();
        InitTextCharacter();
    }

    public void EnterUpgrade()
    {
        // Commits the remaining points and the working stats. InitPlayer then snapshots the new
        // levels, so a later reset returns here, not to the state before these upgrades.
        PlayerTalants.CountTalant = talantTemp;

        PlayerCharacter.Attack = player.Attack;
        PlayerCharacter.Defense = player.Defense;
        PlayerCharacter.Mana = player.Mana;
        PlayerCharacter.Intellect = player.Intellect;
        PlayerCharacter.Lucky = player.Lucky;
        InitPlayer();
        InitTextCharacter();
    }

    private void IsButtonValidate()
    {
        // A button stays clickable until its talent reaches the -1 price, or for mana until
        // ManaMax is reached. The colour from Update is a second, separate gate on clicks.
        attackButton.GetComponent<Button>().interactable = PlayerTalants.LvlAttack.Item3 != -1;
        defenceButton.GetComponent<Button>().interactable = PlayerTalants.LvlDefence.Item3 != -1;
        manaButton.GetComponent<Button>().interactable = player.Mana < PlayerCharacter.ManaMax;
        intellectButton.GetComponent<Button>().interactable = PlayerTalants.LvlIntellect.Item3 != -1;
        luckyButton.GetComponent<Button>().interactable = PlayerTalants.LvlLucky.Item3 != -1;
    }
}
