/*
 * Keeps a serialized list of inventory slots as an asset and edits them by index. Each slot holds
 * an id, a count and an item definition. UpdateValues copies a slot from a runtime object and
 * takes the definition from the supplied array at the same id. Clear resets a slot to id 0 and the
 * definition at index 0. Filling puts the linked inventory's entries at the front of the list when
 * the list is short, and Remove later drops that many entries from the front again.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;

[CreateAssetMenu(fileName = "ItemInventoryList", menuName = "GamePlay/New ItemInventoryList")]
public class ItemInventoryList : ScriptableObject
{
    [SerializeField] private ChestInfo chestInfos;
    [SerializeField] private int IdList;
    [SerializeField] private Inventory inventory;
    [SerializeField] private List<ItemInventoryInfo> itemInventoryLists;
    public List<ItemInventoryInfo> ItemInventoryLists { get { return itemInventoryLists; } set { itemInventoryLists = value; } }

    public int IDLIST { get { return IdList; } }
    
    public ChestInfo ChestInfos { get { return chestInfos; } }
    public Inventory Inventorys { get { return inventory; } }
    /// <summary>
    /// The item definition is read from itemInfos at the object's idInventory, so the array must be
    /// ordered by id. Any exception is logged with the slot id and item id instead of being thrown,
    /// and fields assigned before the failing line keep their new values.
    /// </summary>
    public void UpdateValues(int id, ItemInventoryObject itemInventoryObject, ItemInfo[] itemInfos)
    {
        try
        {
            ItemInventoryLists[id].IdInventory = itemInventoryObject.idInventory;
            ItemInventoryLists[id].Count = itemInventoryObject.count;
            ItemInventoryLists[id].ItemObject =  itemInfos[itemInventoryObject.idInventory];
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
           
            Debug.Log(string.Format("id = {0} itemType = {1}", id, itemInventoryObject.idInventory));
        }
        
    }

    /// <summary>
    /// The empty state used here is id 0, count 0 and the definition at index 0 of itemInfos.
    /// </summary>
    public void Clear(int id, ItemInfo[] itemInfos)
    {
        ItemInventoryLists[id].IdInventory = 0;
        ItemInventoryLists[id].Count = 0;
        ItemInventoryLists[id].ItemObject = itemInfos[0];
    }

    public void Replace(int id, int count)
    {
        ItemInventoryLists[id].Count =  count;
    }

    /// <summary>
    /// Concat places the inventory's entries before the existing ones and ToList builds a new list,
    /// so the field then points to a new list object. Once the list has maxCell or more entries,
    /// nothing happens.
    /// </summary>
    public void Filling(int maxCell)
    {
        if(ItemInventoryLists.Count < maxCell)
        {
            ItemInventoryLists = Inventorys.InventoryList.Concat(ItemInventoryLists).ToList();
        }
        
    }
    /// <summary>
    /// Entries are taken from the front, where Filling put the inventory's entries. This runs only
    /// when the list is strictly longer than countInventory, so a list of exactly that length is
    /// left whole.
    /// </summary>
    public void Remove(int countInventory)
    {
        if(ItemInventoryLists.Count > countInventory)
        {
            for (int i = 0; i < countInventory; i++)
            {
                ItemInventoryLists.RemoveAt(0);
            }
        }
    }
}
[Serializable]
public class ItemInventoryInfo
{
    [SerializeField] private int idInventory;
    [SerializeField] private int count;
    [SerializeField] private ItemInfo itemObject;

    public int IdInventory { get => idInventory; set => idInventory = value; }
    /// <summary>
    /// Zero and negative values are stored as 0, so a count never goes below zero; for example,
    /// setting -3 stores 0.
    /// </summary>
    public int Count {
        get => count;
        set
        {
            if (value > 0)
            {
                count = value;
            }
            else 
            {
                count = 0;
            }
        }
    }
    public ItemInfo ItemObject { get => itemObject; set => itemObject = value; }
}
