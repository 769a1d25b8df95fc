using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Random = System.Random;

/// <summary>
/// Скрипт класса настройки монстра
/// </summary>
public class EnemyClass : MonoBehaviour
{
    [Header("Скрипт: битва с монстром")]
    [SerializeField] private GameKeyboards gameKeyboards;
    
    /// <summary>
    /// Начало анимации атаки игрока
    /// </summary>
    public void AttackPlayer()
    {
        gameKeyboards.IsAttackEnemyAnimationStart();
    }

    /// <summary>
    /// Конец анимации атаки игрока
    /// </summary>
    public void AttackPlayerEnd()
    {
        gameKeyboards.IsAttackEnemyAnimationEnd();
    }

    /// <summary>
    /// Переход хода с врага игроку
    /// </summary>
    public void PerehodNaPlayer()
    {
        // Called at the end of the enemy's turn animation to give the turn back to the player.
        gameKeyboards.PerehodEnemy();
    }

}
