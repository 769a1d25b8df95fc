/*
 * Asset holding one Enemies record and one GameObject. LoadingSceneGame treats a non-null Enemies
 * value as a battle result to apply. RemoveEnemies clears only the record and leaves obj set.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyButtle", menuName = "EnemyManagment/EnemeButtle 1 раз")]
public class EnemyButtle : ScriptableObject
{
    [SerializeField] private Enemies enemies;
    [SerializeField] private GameObject obj;
    public Enemies Enemies { get => enemies; set => enemies = value; }
    public GameObject Obj { get => obj; set => obj = value; }

    public Enemies SetEnemies(Enemies enemies, GameObject obj)
    {
        this.enemies = enemies;
        this.obj = obj;
        return enemies;
    }
    public void RemoveEnemies()
    {
        enemies = null;
    }
}
