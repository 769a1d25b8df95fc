/*
 * Runs one trade cell that exchanges items with the player's inventory, the first Inventory asset
 * loaded from Resources. A click while a player slot is selected puts that item into an empty
 * cell, clearing the slot, or swaps it with the cell's item. A click with nothing selected returns
 * the cell's item to the slot in the static IDList, shared by all cells. Items are matched to
 * ItemInfo assets by sprite name, and isChangeTrader reports the last action: 1 placed, -1
 * swapped, 0 taken back, -2 untouched.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class TriggerDropTrader : MonoBehaviour, IPointerClickHandler
{
  [SerializeField]
  private GameObject movingObject;
  [SerializeField]
  private TextMeshProUGUI textCell;
  [SerializeField]
  private Sprite cellEmpty;
  [SerializeField]
  private InventoryPlayer inventoryPlayer;

  Inventory[] inventory;
  ItemInfo[] itemInfo;
  int isChangeTrader = -2;
  static int IDList = -1;
  ItemInventoryInfo itemInfoInventory;
  ItemInventoryObject itemObject;

  public int GetIsChangeTrader()
  {
    return isChangeTrader;
  }

  public void IsChangeTrader(int i)
  {
    isChangeTrader = i;
  }

  public void OnPointerClick(PointerEventData eventData)
  {
    if (inventoryPlayer.GetCurrentID() != -1)
    {
      itemInfoInventory = GetItemInventoryInfo(inventoryPlayer.GetCurrentID());
      if (eventData.pointerClick.GetComponent<Image>().sprite != cellEmpty)
      {
        // The count and sprite name are read before InventoryEnchangeBetween overwrites this cell,
        // so they still describe the item being handed back.
        InventoryEnchangeBetween(int.Parse(textCell.text), this.GetComponent<Image>().sprite.name);
      }
      else
      {
        InitCellTrader(itemInfoInventory.ItemObject.Img, itemInfoInventory.Count);
        InventoryEnchangeOn(inventoryPlayer.GetCurrentID());
      }
    }
    else
    {
      if (eventData.pointerClick.GetComponent<Image>().sprite != cellEmpty)
      {
        InventoryEnchangeOff(IDList, int.Parse(textCell.text), this.GetComponent<Image>().sprite.name);
      }
    }
  }

  void InitCellTrader(Sprite sprite, int count)
  {
    this.GetComponent<Image>().sprite = sprite;
    textCell.text = count.ToString();
    // The count label shows only for stacks above one, so counts of 0 and 1 show just the sprite.
    textCell.gameObject.SetActive(count > 1);
  }

  void InventoryEnchangeOn(int id)
  {
    inventory = GetInventories();

    itemInfo = Resources.LoadAll<ItemInfo>("Item");

    // IdInventory 0 marks a free slot, the same test InventoryAddInEmpty uses.
    inventory[0].InventoryList[id].IdInventory = 0;
    inventory[0].InventoryList[id].Count = 0;
    foreach (var item in itemInfo)
    {
      // The slot gets the ItemInfo whose image is the empty-cell sprite; isChangeTrader is still
      // set to 1 if none matches.
      if (item.Img.name == cellEmpty.name)
      {
        inventory[0].InventoryList[id].ItemObject = item;
        movingObject.GetComponent<Image>().sprite = item.Img;
        IDList = inventoryPlayer.GetCurrentID();
        inventoryPlayer.InitCurrentID(-1);
        break;
      }
    }
    isChangeTrader = 1;
  }

  public int InventoryAddInEmpty()
  {
    inventory = GetInventories();
    for (int i = 0; i < inventory[0].InventoryList.Count; i++)
    {
      if (inventory[0].InventoryList[i].IdInventory == 0)
      {
        return i;
      }
    }
    return -1;
  }

  public void InventoryEnchangeOff(int id, int count, string img)
  {
    if (!Off(id, count, img))
    {
      return;
    }
    InitCellTrader(cellEmpty, 0);
    isChangeTrader = 0;
  }

  public bool Off(int id, int count, string img)
  {
    inventory = GetInventories();
    itemInfo = Resources.LoadAll<ItemInfo>("Item");
    // If no slot was found (-1) or the recorded slot has been filled since, the item goes to the
    // first free slot, after one sorting pass if none is free; with still no room it returns false
    // and the cell keeps its item.
    if (id < 0 || inventory[0].InventoryList[id].IdInventory != 0)
    {
      id = InventoryAddInEmpty();
      if (id == -1)
      {
        inventoryPlayer.InventorySorting();
        id = InventoryAddInEmpty();
        if (id == -1)
        {
          return false;
        }
      }
    }
    foreach (var item in itemInfo)
    {
      if (item.Img.name == img)
      {
        UpdateVisualInventory(count, id, item);
        break;
      }
    }
    return true;
  }

  void InventoryEnchangeBetween(int count, string img)
  {
    inventory = GetInventories();

    itemInfo = Resources.LoadAll<ItemInfo>("Item");

    InitCellTrader(itemInfoInventory.ItemObject.Img, itemInfoInventory.Count);
    int id = inventoryPlayer.GetCurrentID();
    foreach (var item in itemInfo)
    {
      if (item.Img.name == img)
      {
        movingObject.GetComponent<Image>().sprite = cellEmpty;

        // The trade cell's previous item goes into the player's selected slot, completing the
        // swap.
        UpdateVisualInventory(count, id, item);

        IDList = inventoryPlayer.GetCurrentID();

        inventoryPlayer.InitCurrentID(-1);

        break;
      }
    }
    isChangeTrader = -1;
  }

  void UpdateVisualInventory(int count, int id, ItemInfo item)
  {
    inventory[0].InventoryList[id].IdInventory = item.Id;
    inventory[0].InventoryList[id].Count = count;
    inventory[0].InventoryList[id].ItemObject = item;

    List<ItemInventoryObject> itemInventory = inventoryPlayer.GetItemInventory();
    // Copies the slot's display object, overrides its id and count, and makes it the current item
    // before InventoryElementVisualAdd redraws slot id of inventory 0, so these calls must stay in
    // this order.
    itemObject = inventoryPlayer.CopyInventoryItem(itemInventory[id]);
    itemObject.idInventory = inventory[0].InventoryList[id].IdInventory;
    itemObject.count = inventory[0].InventoryList[id].Count;
    inventoryPlayer.SetCurrentItem(itemObject);
    inventoryPlayer.InventoryElementVisualAdd(0, id, inventoryPlayer.GetCurrentItem());
  }

  ItemInventoryInfo GetItemInventoryInfo(int id)
  {
    inventory = GetInventories();
    return inventory[0].InventoryList[id];
  }

  Inventory[] GetInventories()
  {
    return Resources.LoadAll<Inventory>("Inventory");
  }
}
