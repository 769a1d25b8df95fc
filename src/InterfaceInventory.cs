/*
 * Refreshes the player stat panel every frame from the static PlayerCharacter values and sizes the
 * health bar from the health ratio. It also writes back to the player: health that reaches zero or
 * below is pinned to exactly 0.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InterfaceInventory : MonoBehaviour
{
    public Image strip;

    public TextMeshProUGUI txtHP, txtHPMax;

    [Header("Текст: Атака игрока ")] [SerializeField]
    public TextMeshProUGUI txtAttack;

    [Header("Текст: Защита игрока ")] [SerializeField]
    public TextMeshProUGUI txtDefense;

    [Header("Текст: Жизни игрока ")] [SerializeField]
    public TextMeshProUGUI txtHealth;

    [Header("Текст: Мана игрока ")] [SerializeField]
    public TextMeshProUGUI txtMana;

    [Header("Текст: Скорость игрока ")] [SerializeField]
    public TextMeshProUGUI txtSpeed;

    [Header("Текст: Интеллект игрока ")] [SerializeField]
    public TextMeshProUGUI txtIntellect;

    [Header("Текст: Удача игрока ")] [SerializeField]
    public TextMeshProUGUI txtLucky;

    [Header("Текст: Деньги игрока ")] [SerializeField]
    public TextMeshProUGUI txtMoney;

    // Update is called once per frame
    void Update()
    {
        // Math.Round on a float uses banker's rounding by default, so 2.5 shows as 2 and 3.5 as 4.
        txtHP.text = Math.Round(PlayerCharacter.Health).ToString();
        txtHPMax.text = PlayerCharacter.HealthMax.ToString();
        txtMana.text = PlayerCharacter.Mana.ToString();
        txtAttack.text = PlayerCharacter.Attack.ToString();
        // Defense is held as a fraction, so 0.05 shows as 5%.
        txtDefense.text = $"{Math.Round(PlayerCharacter.Defense * 100)}%";
        txtHealth.text = PlayerCharacter.HealthMax.ToString();
        txtSpeed.text = PlayerCharacter.Speed.ToString();
        txtIntellect.text = PlayerCharacter.Intellect.ToString();
        txtLucky.text = $"{PlayerCharacter.Lucky}%";
        txtMoney.text = PlayerCharacter.Money.ToString();

        // For example, 45 health of 60 fills the bar to 0.75.
        strip.fillAmount = PlayerCharacter.Health / PlayerCharacter.HealthMax;

        // Health at or below zero gives no fill, and the player's Health is then set to 0, so
        // negative values never reach other readers.
        if (strip.fillAmount <= 0)
        {
            strip.fillAmount = 0;
            PlayerCharacter.Health = 0;
        }
    }
}
