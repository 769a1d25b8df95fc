using Assets.Characters.Player;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DataHolder : MonoBehaviour
{
    /// <summary>
    /// Атакавать игрока в режиме битвы после загрузки игры
    /// </summary>
    public void AttackMonster()
    {
        // Keeps the monster in the first battle entry alive across a scene load and restarts game
        // time, which TriggerEnemy sets to 0.
        DontDestroyOnLoad(TriggerEnemy.enemyButtles[0].Obj);
        Time.timeScale = 1;
    }
}
