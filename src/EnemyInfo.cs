/*
 * Asset wrapping a list of enemy GameObjects; LoadingSceneGame clears and refills it with scene
 * objects on every Awake.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Enemies", menuName = "EnemyManagment/New Enemies")]
public class EnemyInfo : ScriptableObject
{
    [SerializeField] private List<GameObject> enemies;
    public List<GameObject> Enemies { get => enemies; set => enemies = value; }
}
