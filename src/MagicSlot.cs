using System;
using System.Collections.Generic;
using Assets.Characters.Player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Three quick-cast spell buttons; slot index 0..2 links each button to PlayerMagic.slot1..slot3
/// and to the cooldown countdown shown on it.
/// </summary>
public class MagicSlot : MonoBehaviour
{
    [Header("Объект: слота маны 1")]
    [SerializeField] private GameObject buttonSlot1;

    [Header("Объект: слота маны 2")]
    [SerializeField] private GameObject buttonSlot2;

    [Header("Объект: слота маны 3")]
    [SerializeField] private GameObject buttonSlot3;

    [Header("Объект: скрипта игры")] [SerializeField]
    private GameKeyboards gameKeyboard;

    private List<GameObject> listSlotButton = new List<GameObject>();
    private List<PlayerMagic.MagicType> listSlotType = new List<PlayerMagic.MagicType>();

    private void Start()
    {
        InitMagicSlot();
    }

    /// <summary>
    /// Ининциальзация слотов быстрого доступа
    /// </summary>
    private void InitMagicSlot()
    {
        // Both lists are only filled while empty, so calling this again does not append duplicate
        // slots.
        if (listSlotButton.Count == 0)
        {
            listSlotButton.Add(buttonSlot1);
            listSlotButton.Add(buttonSlot2);
            listSlotButton.Add(buttonSlot3);
        }

        if (listSlotType.Count == 0)
        {
            listSlotType.Add(PlayerMagic.slot1);
            listSlotType.Add(PlayerMagic.slot2);
            listSlotType.Add(PlayerMagic.slot3);
        }

        var index = 0;
        // listSlotButton and listSlotType are parallel lists; index keeps them in step, so both
        // must hold the same slots in the same order.
        foreach (var slot in listSlotButton)
        {
            var type = listSlotType[index];
            // A slot holding MagicType.None is hidden, and its sprite is not loaded.
            slot.SetActive(type != PlayerMagic.MagicType.None);
            if (slot.activeSelf)
                slot.GetComponent<Image>().sprite =
                    Resources.Load<Sprite>(string.Format("MagicSprite/{0}", type));
            index++;
        }
    }


    /// <summary>
    /// Активация магии после первого слота
    /// </summary>
    public void MagicSlot1()
    {
        var info = PlayerMagic.Info(PlayerMagic.slot1);

        //Если не использован предмет, то выходим
        if (!InitMagic(info, 0)) return;
        CollbackMagic(buttonSlot1, true, info);
    }

    /// <summary>
    /// Активация магии после второго слота
    /// </summary>
    public void MagicSlot2()
    {
        var info = PlayerMagic.Info(PlayerMagic.slot2);

        //Если не использован предмет, то выходим
        if (!InitMagic(info, 1)) return;
        CollbackMagic(buttonSlot2, true, info);
    }

    /// <summary>
    /// Активация магии после третьего слота
    /// </summary>
    public void MagicSlot3()
    {
        var info = PlayerMagic.Info(PlayerMagic.slot3);

        //Если не использован предмет, то выходим
        if (!InitMagic(info, 2)) return;
        CollbackMagic(buttonSlot3, true, info);
    }

    /// <summary>
    /// Включение таймера отката на кнопке быстрого слота
    /// </summary>
    /// <param name="button">Объект: кнопка</param>
    /// <param name="isCollback">
    /// true - активен таймер, false - неактенен
    /// </param>
    /// <param name="magicInfo">Данные о магии</param>
    private void CollbackMagic(GameObject button, bool isCollback, PlayerMagic.MagicInfo magicInfo = null)
    {
        // While the cooldown runs the button cannot be pressed; the overlay starts full and shows
        // the whole Rollback as its turn count.
        button.GetComponent<Button>().interactable = !isCollback;
        var collback = button.transform.Find("Collback");
        collback.gameObject.SetActive(isCollback);
        collback.GetComponent<Image>().fillAmount = 1;
        collback.GetComponent<Image>().sprite = button.GetComponent<Image>().sprite;
        collback.Find("Text").GetComponent<TextMeshProUGUI>().text =
            magicInfo == null ? string.Empty : magicInfo.Rollback.ToString();
    }

    /// <summary>
    /// Обновление отсчета таймера на кнопках быстрого доступа
    /// </summary>
    public void UpdateCollbackTime()
    {
        var index = 0;
        // Called once per turn: every visible overlay counts down by one, e.g. Rollback 3 gives
        // fill 2/3, 1/3, then 0 and the button comes back.
        foreach (var slot in listSlotButton)
        {
            var collback = slot.transform.Find("Collback");
            if (!collback.gameObject.activeSelf)
            {
                index++;
                continue;
            }

            var textCollback = collback.Find("Text").GetComponent<TextMeshProUGUI>();
            // The remaining turns are kept only in the label text, so any non-numeric text stops
            // the countdown for that slot.
            if (!int.TryParse(textCollback.text, out var timerText))
            {
                index++;
                continue;
            }

            var info = PlayerMagic.Info(listSlotType[index]);
            timerText--;
            collback.GetComponent<Image>().fillAmount = timerText * 1f / info.Rollback;
            textCollback.text = timerText.ToString();
            // At zero the overlay is hidden and the button is enabled again without waiting for
            // the player's turn.
            if (timerText == 0) CollbackMagic(slot, false);
            index++;
        }
    }

    /// <summary>
    /// Инициализация магии
    /// </summary>
    /// <param name="magicInfo">Данные о магии</param>
    /// <param name="slot">Номер слота быстрого доступа</param>
    private bool InitMagic(PlayerMagic.MagicInfo magicInfo, int slot)
    {
        return gameKeyboard.SpellActivateBonus(magicInfo, true, slot);
    }


    /// <summary>
    /// Включение или выключения ативации магии в зависимости от перехода ходо
    /// </summary>
    /// <param name="isAttackPlayer">
    /// true - ход переходит игроку, false - ход переходит врагу
    /// </param>
    public void isEnabledButtonMagic(bool isAttackPlayer)
    {
        // Buttons still on cooldown stay disabled whoever's turn it is; the rest follow the turn.
        foreach (var button in listSlotButton)
        {
            if (button.transform.Find("Collback").gameObject.activeSelf)
                button.GetComponent<Button>().interactable = false;
            else
                button.GetComponent<Button>().interactable = isAttackPlayer;
        }
    }
}
