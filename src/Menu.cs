/*
 * Toggles the pause menu, freezing or resuming time and recording the state in GameIsPaused.
 * QuitScene saves the player's position and the enemy info asset to binary files, then loads scene
 * 0.
 */
using Assets.Characters.Player;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    /// <summary>
    /// Static, so the paused flag is shared by every Menu instance and is not reset by a scene
    /// load.
    /// </summary>
    public static bool GameIsPaused = false;
    public GameObject pauseMenuUI;
    private DataPlayerSerializer dataPlayerSerializer;
    public void MenuClick()
    {
        if (GameIsPaused)
        {
            Resume();
        }
        else
        {
            Pause();
        }
    }

    void Resume()
    {
        pauseMenuUI.SetActive(false);
        Time.timeScale = 1;
        GameIsPaused = false;
    }

    void Pause()
    {
        pauseMenuUI.SetActive(true);
        Time.timeScale = 0;
        GameIsPaused = true;
    }

    public void Load()
    {
        Debug.Log("Load...");
        Resume();
        SceneManager.LoadScene(1);
    }

    public void QuitScene()
    {
        dataPlayerSerializer = new DataPlayerSerializer();

        // Requires an object tagged Player in the scene.
        GameObject playerGameObject = GameObject.FindGameObjectWithTag("Player");
        Vector3 positionPlayer = playerGameObject.transform.position;
        dataPlayerSerializer.InitPositionPlayer(positionPlayer.x, positionPlayer.y, positionPlayer.z);
        dataPlayerSerializer.SaveChanges();

        BinarySerializer.SerializePlayer(dataPlayerSerializer);

        // Uses the same resource path that LoadingSceneGame clears and refills on Awake, so the
        // saved data reflects that scene's enemy list.
        EnemyInfo[] enemiesAll = Resources.LoadAll<EnemyInfo>("Enemies/Enemies_all");
        
        DataEnemySerializer dataEnemySerializer = new DataEnemySerializer();
        dataEnemySerializer.SaveChanges(enemiesAll);

        BinarySerializer.SerializeEnemy(dataEnemySerializer);
        Resume();
        SceneManager.LoadScene(0);
    }
}
