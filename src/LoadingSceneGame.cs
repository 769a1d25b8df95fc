/*
 * On scene Awake, copies the binary player save into static holders: stats, talents, magic slots,
 * skills and the names of defeated enemies. It then rebuilds the shared enemy list from every
 * object on the enemy layer and removes the defeated ones. A non-null Enemies record in the
 * EnemyButtle asset marks an enemy just fought. That enemy is added to the defeated names. It is
 * destroyed when a position was saved; otherwise it is left as a dead, animated corpse with
 * dropped items. Finally the player is placed at the saved position, or, when there is none, at
 * the fought enemy's position.
 */
using Assets.Characters.Player;
using System.Collections.Generic;
using UnityEngine;

public class LoadingSceneGame : MonoBehaviour
{
    /// <summary>
    /// Objects whose layer index equals this value are collected as enemies.
    /// </summary>
    private int enemyLayer = 6;

    /// Загружаемые значения
    private EnemyInfo[] enemiesAll;
    private EnemyButtle[] enemiesButtle;
    private Animator animator;
    private bool isSaveDefeatedMonster;
    private DataPlayerSerializer dataPlayerSerializer;

    ///  Загружаем значения player из Binary файла
    private void InitLoadDataPlayer(DataPlayerSerializer dataPlayerSerializer)
    {
        PlayerCharacter.PositionPlayer = new Vector3(dataPlayerSerializer.PositionX, dataPlayerSerializer.PositionY, dataPlayerSerializer.PositionZ);
        PlayerCharacter.Attack = dataPlayerSerializer.Attack;
        PlayerCharacter.Defense = dataPlayerSerializer.Defense;
        PlayerCharacter.Health = dataPlayerSerializer.Health;
        PlayerCharacter.HealthMax = dataPlayerSerializer.HealthMax;
        PlayerCharacter.Mana = dataPlayerSerializer.Mana;
        PlayerCharacter.ManaMax = dataPlayerSerializer.ManaMax;
        PlayerCharacter.Speed = dataPlayerSerializer.Speed;
        PlayerCharacter.Intellect = dataPlayerSerializer.Intellect;
        PlayerCharacter.Lucky = dataPlayerSerializer.Lucky;
        PlayerCharacter.Ratio = dataPlayerSerializer.Ratio;
        PlayerCharacter.Level = dataPlayerSerializer.Level;
        PlayerCharacter.Exp = dataPlayerSerializer.Exp;
        PlayerCharacter.Money = dataPlayerSerializer.Money;

        PlayerTalants.CountTalant = dataPlayerSerializer.CountTalant;
        PlayerTalants.LvlAttack = dataPlayerSerializer.LvlAttack;
        PlayerTalants.LvlDefence = dataPlayerSerializer.LvlDefence;
        PlayerTalants.LvlMana = dataPlayerSerializer.LvlMana;
        PlayerTalants.LvlIntellect = dataPlayerSerializer.LvlIntellect;
        PlayerTalants.LvlLucky = dataPlayerSerializer.LvlLucky;

        PlayerMagic.slot1 = dataPlayerSerializer.Slot1;
        PlayerMagic.slot2 = dataPlayerSerializer.Slot2;
        PlayerMagic.slot3 = dataPlayerSerializer.Slot3;
        PlayerMagic.SetByMagicTypeDictionary(dataPlayerSerializer.ByMagicType);

        PlayerSkills.SkillsCount = dataPlayerSerializer.SkillsCount;
        PlayerSkills.SetUnlockedPlayer(dataPlayerSerializer.List);

        PlayerCharacter.EnemyDefeated = dataPlayerSerializer.EnemyDefeated;
        // A saved position of exactly the origin counts as no saved position, which later decides
        // both the fate of the fought enemy and where the player is placed.
        isSaveDefeatedMonster = PlayerCharacter.PositionPlayer != new Vector3(0, 0, 0);
    }
    private void Awake()
    {
        // The save is loaded before enemies are reconciled, because EnemyDefeated comes from it.
        dataPlayerSerializer = BinarySerializer.DeserializePlayer();
        InitLoadDataPlayer(dataPlayerSerializer);

        // Инициализация всех и монстров подходящих кругу
        enemiesAll = Resources.LoadAll<EnemyInfo>("Enemies/Enemies_all");
        enemiesButtle = Resources.LoadAll<EnemyButtle>("Enemies/Buttle/EnemyButtle");

        // Only GameObjects active in the hierarchy are returned, so inactive enemies are never
        // collected or removed.
        GameObject[] gameObjects = Object.FindObjectsOfType(typeof(GameObject)) as GameObject[];
        // The asset's list persists across scene loads, so it is cleared before refilling to drop
        // references from the previous scene.
        enemiesAll[0].Enemies.Clear();
        FillEnemyAll(gameObjects);

        if(enemiesButtle[0].Enemies != null)
        {
            //Добавляем то что убили, но позицию запоминаем
            PlayerCharacter.EnemyDefeated.Add(enemiesButtle[0].Enemies.PrefabName);
            
            // Scene objects are matched by GameObject name, so an entry "Wolf" removes every
            // listed object named Wolf.
            foreach (string enemyName in PlayerCharacter.EnemyDefeated)
            {
                for (int i = 0; i < enemiesAll[0].Enemies.Count; i++)
                {
                    if (enemiesAll[0].Enemies[i].name == enemyName)
                    {
                        // The fought enemy is destroyed like the others only when a position was
                        // saved; otherwise it stays in the scene as a corpse.
                        if (enemyName != enemiesButtle[0].Enemies.PrefabName || isSaveDefeatedMonster)
                        {
                            Object.Destroy(enemiesAll[0].Enemies[i].gameObject);
                            enemiesAll[0].Enemies.RemoveAt(i);
                            i--;
                        }
                        else
                        {
                            GameObject corpse = enemiesAll[0].Enemies[i].gameObject;
                            // Disables the corpse's CircleCollider2D and sets isDead on its
                            // Animator, so the object stays visible in its dead state.
                            corpse.GetComponent<CircleCollider2D>().enabled = false;
                            animator = corpse.GetComponent<Animator>();
                            animator.SetBool("isDead", true);
                            // Each pair from GetItemCountWorldSpawn spawns one world item at the
                            // corpse's position.
                            var countItemWorldSpawn = enemiesButtle[0].Enemies.GetItemCountWorldSpawn();
                            var position = corpse.transform.position;
                            foreach (var countWorldSpawn in countItemWorldSpawn)
                            {
                                ItemWorld.SpawnItemWorld(position, countWorldSpawn.Item1, countWorldSpawn.Item2);
                            }
                            // Removes the corpse from the enemy list while leaving its GameObject
                            // in the scene.
                            enemiesAll[0].Enemies.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
        }
        else
        {
            // With no fought enemy recorded, every defeated name is simply destroyed and removed
            // from the list.
            if (PlayerCharacter.EnemyDefeated.Count > 0)
            {
                foreach (string enemyName in PlayerCharacter.EnemyDefeated)
                {
                    for (int i = 0; i < enemiesAll[0].Enemies.Count; i++)
                    {
                        if (enemyName == enemiesAll[0].Enemies[i].name)
                        {
                            Object.Destroy(enemiesAll[0].Enemies[i].gameObject);
                            enemiesAll[0].Enemies.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
        }
        // Requires an object tagged Player in the scene.
        var player = GameObject.FindGameObjectWithTag("Player");
        
        if (!isSaveDefeatedMonster)
        {
            if (enemiesButtle[0].Enemies != null)
            {
                // Without a saved position, the player appears at the position stored with the
                // fought enemy.
                var position = enemiesButtle[0].Enemies.Position;
                player.transform.localPosition = position;
                player.transform.position = position;
            }
        }
        else
        {
            player.transform.position = PlayerCharacter.PositionPlayer;
        }
        isSaveDefeatedMonster = false;
        
    }
    /// <summary>
    /// Appends every collected object on the enemy layer to the first EnemyInfo asset's list.
    /// </summary>
    private void FillEnemyAll(GameObject[] gameObjects)
    {
        for (int i = 0; i < gameObjects.Length; i++)
        {
            if (gameObjects[i].layer == enemyLayer)
            {
                enemiesAll[0].Enemies.Add(gameObjects[i].gameObject);
            }
        }
    }
}
