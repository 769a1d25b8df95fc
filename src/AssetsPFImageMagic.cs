using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Scene singleton holding the prefab for magic images.
/// </summary>
public class AssetsPFImageMagic : MonoBehaviour
{
    [SerializeField] public Transform pfImageMagic;

    public static AssetsPFImageMagic Instance { get; private set; }

    /// <summary>
    /// Instance is set in Awake, so it is the live scene component, not a prefab asset or a copy
    /// the engine constructs while loading.
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }
    public Transform GetContent()
    {
        return this.transform.Find("Content").transform;
    }
}
