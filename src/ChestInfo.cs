/*
 * Chest definition asset exposing an id, a prefab and an icon sprite through read-only properties
 * set in the Inspector.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ChestInfo", menuName = "GamePlay/New ChestInfo")]
public class ChestInfo : ScriptableObject
{
    [SerializeField] private string id;
    [SerializeField] private GameObject prefab;
    [SerializeField] private Sprite spriteIcon;

    public string Id => id;
    public GameObject Prefab => prefab;
    public Sprite SpriteIcon => spriteIcon;
}
