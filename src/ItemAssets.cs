using UnityEngine;

/// <summary>
/// Holds scene-wide prefab references, reachable through Instance.
/// </summary>
public class ItemAssets : MonoBehaviour
{
    //статический класс
    public static ItemAssets Instance { get; private set; }

    //объект в мире с функционалом
    //Prefab
    [Header("Префаб объекта в мире")]
    public Transform pfItemWorld;
    //объект при наведения на объект
    //Prefab
    [Header("Префаб объекта отображение при наведении")]
    public Transform pfItemEnter;
    //задать объекту при падении - хранение объектов из объекта pfItemWorld
    //объект хранения prefab
    [Header("Canvas объекта отображение")]
    public Transform itemWorldMir;

    //при запуска объекта
    private void Awake()
    {
        // The last instance to wake overwrites Instance, and SpawnItemWorld reads from that one.
        Instance = this;
    }
}
