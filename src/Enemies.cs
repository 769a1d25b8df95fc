/*
 * Gives a map monster its name, combat stats and loot, and removes it once its health runs out. On
 * wake it loads the item assets, records its own position and object name, then reads the saved
 * enemy data: an empty save rolls fresh slime stats, otherwise the saved entry with the same
 * prefab name is applied. A killing hit takes it out of the shared enemy list asset, adds its
 * prefab name to the player's defeated list and destroys the object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.RandomHelp;
using Random = System.Random;
using UnityEngine;
using UnityEngine.Serialization;

public class Enemies : MonoBehaviour, IObjerctSpecifications, Assets.Characters.Enemy.IDamageble
{
    private string prefabName;

    [SerializeField] private Vector3 position;

    [SerializeField] private string name;

    [SerializeField] private float attack;

    [SerializeField] private float defense;

    public String PrefabName
    {
        get { return prefabName; }
        set { prefabName = value; }
    }

    public Vector3 Position
    {
        get { return position; }
        set { position = value; }
    }

    [SerializeField] private float health;

    [SerializeField] private float healthMax;

    [SerializeField] private float speed;

    [SerializeField] private float intellect;

    [SerializeField] private float lucky;

    [SerializeField] private float ratio;

    [SerializeField] private int exp;

    [SerializeField] private int rollback;

    /// <summary>
    /// Loaded from every ItemInfo asset under the Item resources folder; SetGhostCharacter reads
    /// indexes 1 to 5, so at least six must load.
    /// </summary>
    private ItemInfo[] items;
    private List<string> nameList = new List<string>()
    {
        "Генадий", "Романович", "Розалита", "Крошка Папаня", "Семен", "Ерема"
    };

    /// <summary>
    /// Loot rolled by SetGhostCharacter as item and amount pairs; this class only appends to it.
    /// </summary>
    private List<(ItemInfo, int)> itemCount = new List<(ItemInfo, int)>();

    /// <summary>
    /// One generator for every monster: monsters woken in the same clock tick would otherwise
    /// share a seed and get the same name and stats.
    /// </summary>
    private static readonly Random random = new Random();

    void Awake()
    {
        items = Resources.LoadAll<ItemInfo>("Item");
        Position = transform.position;
        PrefabName = gameObject.name;
        var dataSerializer = BinarySerializer.DeserializeEnemy();
        // Any saved enemy counts as a save existing, so only a completely empty list rolls slime
        // stats.
        if (dataSerializer.EnemiesAll.Count == 0)
        {
            SetSlimeCharacter();
            return;
        }

        // Matching uses the object name stored in PrefabName, so monsters sharing a name would
        // both get the first matching entry.
        var dataEnemy =
            dataSerializer.EnemiesAll.
                FirstOrDefault(x => x.PrefabName == gameObject.name);
        // With a save that lacks this monster, the inspector values stay and no slime roll
        // happens.
        if (dataEnemy == null)
        {
            Debug.LogWarning("Что-то пошло не так при сохранение данных о монстре! Enemies");
            return;
        }

        SetCharacter(dataEnemy);
    }


    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public float Attack
    {
        get { return attack; }
        set { attack = value; }
    }

    public float Defense
    {
        get { return defense; }
        set { defense = value; }
    }

    public float Health
    {
        get { return health; }
        set { health = value; }
    }

    public float Speed
    {
        get { return speed; }
        set { speed = value; }
    }

    public float Intellect
    {
        get { return intellect; }
        set { intellect = value; }
    }

    public float Lucky
    {
        get { return lucky; }
        set { lucky = value; }
    }

    public float HealthMax
    {
        get { return healthMax; }
        set { healthMax = value; }
    }

    public int Exp
    {
        get { return exp; }
        set { exp = value; }
    }

    public float Ratio
    {
        get { return ratio; }
        set { ratio = (float)Math.Round(value, 2); }
    }

    public int Rollback
    {
        get { return rollback; }
        set { rollback = value; }
    }

    public List<(ItemInfo, int)> GetItemCountWorldSpawn()
    {
        return itemCount;
    }

    /// <summary>
    /// Встановить данные:о монстре
    /// </summary>
    /// <param name="dataEnemy">Данные: о монстре</param>
    public void SetCharacter(DataEnemySerializer.DataEnemy dataEnemy)
    {
        Position = new Vector3(dataEnemy.X, dataEnemy.Y, dataEnemy.Z);
        // The saved coordinates also move the transform, so the monster reappears where it was
        // stored.
        transform.position = Position;
        Name = dataEnemy.Name;
        Attack = dataEnemy.Attack;
        Defense = dataEnemy.Defense;
        Health = dataEnemy.Health;
        HealthMax = dataEnemy.HealthMax;
        Speed = dataEnemy.Speed;
        Intellect = dataEnemy.Intellect;
        Lucky = dataEnemy.Lucky;
        Exp = dataEnemy.Exp;
        Ratio = dataEnemy.Ratio;
        Rollback = dataEnemy.Rollback;
    }

    public void SetSlimeCharacter()
    {
        // random.Next excludes its upper bound, so any of the six names can be picked and Exp
        // lands between 10 and 19.
        Name = nameList[random.Next(0, nameList.Count)] + "(Слизь)";
        // NextDouble lies in [0, 1), so a draw of 0.5 gives attack 0.5 and defense 0.03; attack
        // spans 0.2 to 0.8. Ratio and Rollback are left unchanged.
        Attack = (float)Math.Round(random.NextDouble() * 0.6 + 0.2, 2);
        Defense = (float)Math.Round(random.NextDouble() * 0.04 + 0.01, 2);
        Health = 60;
        HealthMax = 60;
        Speed = 0.2f;
        Intellect = 0.2f;
        Lucky = 2;
        Exp = random.Next(10, 20);
    }

    public void SetGhostCharacter()
    {
        // Writes the backing fields directly, bypassing the setters; exp lands between 300 and
        // 599.
        name = nameList[random.Next(0, nameList.Count)] + "(Призрак)";
        attack = (float)Math.Round(random.NextDouble() * 0.6 + 1, 2);
        defense = (float)Math.Round(random.NextDouble() * 0.1 + 0.1, 2);
        health = 100;
        healthMax = 100;
        speed = 1.5f;
        intellect = 1.6f;
        lucky = 10;
        exp = random.Next(300, 600);

        // Each loot roll is separate, so one call can add several entries; amounts are 5 to 9,
        // then 3 or 4.
        if (Randoms.Probability(100))
            itemCount.Add((items[1], random.Next(5, 10)));
        if (Randoms.Probability(50))
            itemCount.Add((items[2], random.Next(3, 5)));
        if (Randoms.Probability(30))
            itemCount.Add((items[5], 1));
        if (Randoms.Probability(30))
            itemCount.Add((items[4], 1));
        if (Randoms.Probability(1))
            itemCount.Add((items[3], 1));
    }


    public void Dead()
    {
        Destroy(this.gameObject);
    }

    public void OnHit(float damage, Vector2 knockback)
    {
        transform.position += (Vector3)knockback;
        OnHit(damage);
    }

    public void OnHit(float damage)
    {
        Health -= damage;
        if (Health <= 0)
        {
            RemoveObject();
        }
    }

    public void RemoveObject()
    {
        // Takes this instance out of the list asset that TriggerEnemy scans by name, so it is no
        // longer matched, before recording and destroying it.
        Resources.Load<EnemyInfo>("Enemies/Enemies_all").Enemies.Remove(gameObject);
        PlayerCharacter.EnemyDefeated.Add(PrefabName);
        Dead();
    }
}
