/*
 * Keeps the player's stats, progress and money as static state shared by every script that reads
 * or writes it, such as movement, the level display and skill unlocks. Most stat setters clamp
 * negative values to zero, while the maxima, level, experience and money accept any value. Ratio
 * is rounded to two decimals on set. The exp-animation flag and IsExpUpgrade work as a handoff:
 * one caller stores an amount and sets the flag, and LevelView's Update clears the flag and shows
 * the amount.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The class is abstract and every member is static, so it is only used through its static members.
/// </summary>
public abstract class PlayerCharacter
{
    static string name = "Джек";

    static Vector3 positionPlayer;

    static float attack;
    static float defense;
    static float health;
    static float healthMax;
    static int mana;
    static int manaMax;
    static float speed;
    static float intellect;
    static float lucky;
    static float ratio;

    static int level;
    static int exp;
    static int isExpUpgrade;
    static bool expAnimation;

    static int money;

    /// <summary>
    /// The setter swaps the whole list, so callers holding the old reference keep the old list.
    /// </summary>
    static List<string> enemyDefeated = new List<string>();
    public static List<string> EnemyDefeated
    {
        get { return enemyDefeated; }
        set { enemyDefeated = value; }
    }

    public static Vector3 PositionPlayer
    {
        get { return positionPlayer; }
        set { positionPlayer = value; }
    }
    public static string Name { get => name; }

    public static float Attack
    {
        get { return attack; }
        set
        {
            attack = value;
            if (attack < 0)
            {
                attack = 0;
            }
        }
    }
    public static float Defense
    {
        get { return defense; }
        set
        {
            defense = value;
            if (defense < 0)
            {
                defense = 0;
            }
        }
    }
    public static float Health
    {
        get { return health; }
        // Health is clamped only at zero; nothing here caps it at HealthMax.
        set
        {
            health = value;
            if (health < 0)
            {
                health = 0;
            }
        }
    }
    public static float HealthMax
    {
        get { return healthMax; }
        set
        {
            healthMax = value;
        }
    }
    public static int Mana
    {
        get { return mana; }
        set
        {
            mana = value;
            if (mana < 0)
            {
                mana = 0;
            }
        }
    }
    public static int ManaMax
    {
        get { return manaMax; }
        set
        {
            manaMax = value;
        }
    }
    public static float Speed
    {
        get { return speed; }
        set
        {
            speed = value;
            if (speed < 0)
            {
                speed = 0;
            }
        }
    }
    public static float Intellect
    {
        get { return intellect; }
        set
        {
            intellect = value;
            if (intellect < 0)
            {
                intellect = 0;
            }
        }
    }
    public static float Lucky
    {
        get { return lucky; }
        set
        {
            lucky = value;
            if (lucky < 0)
            {
                lucky = 0;
            }
        }
    }
    public static float Ratio
    {
        get { return ratio; }
        set
        {
            // Rounds through double: a value of 1.236 is stored as 1.24.
            ratio = (float) System.Math.Round(value,2);
        }
    }
    public static int Level 
    {
        get { return level; }
        set { level = value; }
    }
    public static int Exp
    {
        get { return exp; }
        set { exp = value; }
    }
    public static int IsExpUpgrade
    {
        get { return isExpUpgrade; }
        set { isExpUpgrade = value; }
    }
    /// <summary>
    /// LevelView.Update reads this each frame; a true value means an exp gain is waiting to be
    /// shown.
    /// </summary>
    public static bool GetExpAnimation()
    {
        return expAnimation;
    }
    public static void SetExpAnimation(bool expAnimations)
    {
        expAnimation = expAnimations;
    }
    public static int Money
    {
        get { return money; }
        set { money = value; }
    }
}
