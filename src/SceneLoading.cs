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
            // The displayed value starts at 0.5, not zero. Progress 0 shows 50%, progress 0.45
            // shows 100%, and progress 0.9 shows 150%, while fillAmount stays clamped at 1.
            float progressValue = operation.progress / 0.9f + 0.5f;
            loadingtImg.fillAmount = progressValue;
            progressText.text = string.Format(string.Format("{0:0}%", progressValue * 100), System.Array.Empty<object>());
            yield return null;
        }
    }
}
