/*
 * Gathers every enemy object listed in the given EnemyInfo entries into flat DataEnemy records
 * that SerializeEnemy writes and DeserializeEnemy reads back. Each record copies the Enemies
 * component's stats and splits its position into three floats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class DataEnemySerializer
{
    public List<DataEnemy> EnemiesAll { get; set; } = new List<DataEnemy>();

    /// <summary>
    /// Appends without clearing, so calling it twice on one instance saves every enemy twice. Each
    /// object must carry an Enemies component, or the lookup returns null and the copy throws.
    /// </summary>
    public void SaveChanges(EnemyInfo[] enemiesAll)
    {
        foreach (EnemyInfo enemyInfo in enemiesAll)
        {
            foreach (GameObject enemy in enemyInfo.Enemies)
            {
                // Position is stored as X, Y and Z because a Vector3 member would be refused by
                // SaveTypesBinder on load.
                EnemiesAll.Add(new DataEnemy
                {
                    PrefabName = enemy.GetComponent<Enemies>().PrefabName,
                    Name = enemy.GetComponent<Enemies>().Name,
                    Attack = enemy.GetComponent<Enemies>().Attack,
                    Defense = enemy.GetComponent<Enemies>().Defense,
                    Health = enemy.GetComponent<Enemies>().Health,
                    HealthMax = enemy.GetComponent<Enemies>().HealthMax, 
                    Speed = enemy.GetComponent<Enemies>().Speed,
                    Intellect = enemy.GetComponent<Enemies>().Intellect,
                    Lucky = enemy.GetComponent<Enemies>().Lucky,
                    Ratio = enemy.GetComponent<Enemies>().Ratio,
                    Exp = enemy.GetComponent<Enemies>().Exp,
                    Rollback = enemy.GetComponent<Enemies>().Rollback,
                    X = enemy.GetComponent<Enemies>().Position.x,
                    Y = enemy.GetComponent<Enemies>().Position.y,
                    Z = enemy.GetComponent<Enemies>().Position.z
                });
            }
        }
    }

    /// <summary>
    /// The formatter stores the hidden backing fields of these auto-properties, which carry the
    /// property names, so renaming one stops older files from loading.
    /// </summary>
    [Serializable]
    public class DataEnemy
    {
        public string PrefabName { get; set; }
        public string Name { get; set; }
        public float Attack { get; set; }
        public float Defense { get; set; }
        public float Health { get; set; }
        public float HealthMax { get; set; }
        public float Speed { get; set; }
        public float Intellect { get; set; }
        public float Lucky { get; set; }
        public float Ratio { get; set; }
        public int Exp { get; set; }
        public int Rollback { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
    }
}
