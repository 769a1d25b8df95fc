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
    /// Instance is set in the constructor, so the most recently constructed component wins.
    /// </summary>
    public AssetsPFImageMagic()
    {
        Instance = this;
    }
    public Transform GetContent()
    {
        return this.transform.Find("Content").transform;
    }
}
