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
        // Copies exactly the first 20 entries by index, so both lists need at least 20 elements;
        // the source Count is only logged.
        for (int i = 0; i < 20; i++)
        {
            inventoryList[i] = itemInventoryList[i];
        }
    }
}
