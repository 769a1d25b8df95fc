/*
 * Click restores normal time and loads the scene at build index Next_Game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ClickPlay : MonoBehaviour
{
    public int Next_Game = 1;

    public void Click()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(Next_Game);
    }
}
