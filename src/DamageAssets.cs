/*
 * Exposes, through a static Instance set in Awake, the prefab and parent transform used to build
 * damage-info entries.
 */
using UnityEngine;

public class DamageAssets : MonoBehaviour
{
    [SerializeField] public Transform pfDamageMagic;
    [SerializeField] public Transform damageMagicPosition;

    [SerializeField] Sprite emptySprite;

    public static DamageAssets Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }
}
