using System;
using UnityEngine;

/// <summary>
/// Runs an action once each frame for classes that are not MonoBehaviours (LevelAnimation).
/// </summary>
public class FunctionUpdater : MonoBehaviour
{
    //действие каждого кадра
    private Action updateFunc;

    //создать объект в сцене, который вызывает действие каждый кадр
    public static void Create(Action updateFunc)
    {
        GameObject gameObject = new GameObject("FunctionUpdater");
        gameObject.AddComponent<FunctionUpdater>().updateFunc = updateFunc;
    }

    private void Update()
    {
        updateFunc();
    }
}
