/*
 * After StartLoad, loads the scene with build index sceneID asynchronously. Once per frame it
 * updates a fill image and a percentage label until the load is done.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoading : MonoBehaviour
{
    [Header("Загружаемая сцена")]
    public int sceneID;
    public Image loadingtImg;
    public TextMeshProUGUI progressText;

    public void StartLoad() 
    {
        StartCoroutine(AsyncLoad());
    }

    private IEnumerator AsyncLoad()
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneID);
        while(!operation.isDone)
        {
            float progressValue = operation.progress / 0.9f;
            loadingtImg.fillAmount = progressValue;
            progressText.text = string.Format("{0:0}%", progressValue * 100);
            yield return null;
        }
    }
}
