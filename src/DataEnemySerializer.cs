using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class DataEnemySerializer
{
    public List<DataEnemy> EnemiesAll { get; set; } = new List<DataEnemy>();

    public void SaveChanges(EnemyInfo[] enemiesAll)
    {
        foreach (EnemyInfo enemies in enemiesAll)
        {
            foreach (GameObject item in enemies.Enemies)
            {
                EnemiesAll.Add(new DataEnemy
                {
                    PrefabName = item.GetComponent<Enemies>().PrefabName,
                    Name = item.GetComponent<Enemies>().Name,
                    Attack = item.GetComponent<Enemies>().Attack,
                    Defense = item.GetComponent<Enemies>().Defense,
                    Health = item.GetComponent<Enemies>().Health,
                    HealthMax = item.GetComponent<Enemies>().HealthMax, 
                    Speed = item.GetComponent<Enemies>().Speed,
                    Intellect = item.GetComponent<Enemies>().Intellect,
                    Lucky = item.GetComponent<Enemies>().Lucky,
                    Ratio = item.GetComponent<Enemies>().Ratio,
                    Exp = item.GetComponent<Enemies>().Exp,
                    Rollback = item.GetComponent<Enemies>().Rollback,
                    X = item.GetComponent<Enemies>().Position.x,
                    Y = item.GetComponent<Enemies>().Position.y,
                    Z = item.GetComponent<Enemies>().Position.z
                });
            }
        }
    }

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
