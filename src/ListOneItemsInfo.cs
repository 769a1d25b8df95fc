/*
 * An asset describing one exchange recipe: the required item, how many of it are needed, and the
 * item given in return.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu(fileName = "ListOneItemsInfo", menuName = "GamePlay/ListOneItemsInfo")]
public class ListOneItemsInfo : ScriptableObject
{
    [SerializeField] ItemInfo itemOne;
    [SerializeField] int count;
    [SerializeField] ItemInfo itemResult;

    public ItemInfo ItemOne { get { return itemOne; } }
    public int Count { get { return count; } }
    public ItemInfo ItemResult { get { return itemResult; } }
}
