/*
 * Asset holding a list of inventory item entries that FillingInventory overwrites element by
 * element from another list.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Inventory", menuName = "GamePlay/Only/Inventory")]
public class Inventory : ScriptableObject
{
    [SerializeField] private List<ItemInventoryInfo> inventoryList;

    public List<ItemInventoryInfo> InventoryList { get => inventoryList; set => inventoryList = value; }
    public void FillingInventory(List<ItemInventoryInfo> itemInventoryList)
    {
        Debug.Log(itemInventoryList.Count);
        // Copies the first 20 entries by index, as far as both lists reach: the bag's entries at
        // the front of a longer bag-and-chest list, or all of a shorter one; the source Count is
        // only logged.
        for (int i = 0; i < 20 && i < inventoryList.Count && i < itemInventoryList.Count; i++)
        {
            inventoryList[i] = itemInventoryList[i];
        }
    }
}
