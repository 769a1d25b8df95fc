/*
 * Polls the keyboard each frame and routes keys to the trader, pause menu, item pickup, inventory,
 * minimap and quit. All input is ignored while player.isLevelUp is set. Inside a trader's trigger
 * only G is handled. Otherwise Escape is checked first, then F picks up the item in the pickup
 * zone, and I, End and M are read only when no item is in that zone.
 */
using Assets.Characters.Player;
using UnityEngine;

public class Keyboard : MonoBehaviour
{
    public Menu menu;
    public GameObject inventory;
    public Canvas canvasEnterTrader;
    public TraderCenterExchange traderCenterExchange;
    public InventoryPlayer inv;
    public PlayerController player;
    public ZoneItem zoneItemPlayer;
    public Canvas miniMap;
    [SerializeField] private GameObject toolTipPanelSkills;

    private void Update()
    {
        if (!player.isLevelUp)
        {
            if (TraderCenterExchange.GetIsTriggerEnter())
            {
                if (Input.GetKeyDown("g"))
                {
                    // Freezes time on both opening and closing the trade view; the inventory is
                    // toggled together with the trade canvas.
                    Time.timeScale = 0;
                    canvasEnterTrader.gameObject.SetActive(!canvasEnterTrader.gameObject.activeSelf);
                    inventory.SetActive(!inventory.activeSelf);
                    if (!canvasEnterTrader.gameObject.activeSelf)
                    {
                        traderCenterExchange.TraderExit();
                    }
                    inv.InventoryUpdateVisual();
                }
            }
            else
            {
                // Escape acts only while time runs, so it is ignored whenever timeScale is zero.
                if (Input.GetKeyDown("escape") && Time.timeScale != 0)
                {
                    menu.MenuClick();
                }
                if (zoneItemPlayer.isItemWorldEnter())
                {
                    if (Input.GetKeyDown("f"))
                    {
                        ItemWorld itemWorld = zoneItemPlayer.GetItemWorld();
                        ItemInfo item = itemWorld.GetItem();
                        // The world item's text is read as a count: "3" adds three, while empty or
                        // non-numeric text adds one.
                        if (!int.TryParse(itemWorld.GetText(), out int count))
                        {
                            count = 1;
                        }
                        // When no free slot exists, the method returns, so the world item stays in
                        // place and the remaining key checks are skipped this frame.
                        if (!inv.AddInventoryItemFreeSlot(item, count))
                        {
                            Debug.Log("Не хватает места!!!");
                            return;
                        }
                        itemWorld.DestroySelf();
                    }
                }
                else
                {
                    if (Input.GetKeyDown("i") && inv.backGroundChest.activeSelf)
                    {
                        toolTipPanelSkills.SetActive(false);
                        inv.allItemInventoryList[inv.IDLIST].Filling(inv.maxCount);
                        // Opening leaves time frozen. When the inventory was already open (so this
                        // press closes it), it is updated, time is restored to 1 and Remove runs
                        // with maxCountPlayer.
                        Time.timeScale = 0;
                        if (inventory.activeSelf)
                        {
                            inv.UpdateInventory();
                            Time.timeScale = 1;
                            inv.allItemInventoryList[inv.IDLIST].Remove(inv.maxCountPlayer);
                        }
                        TabsSkills.isActivateCanvas = -1;
                        inv.InventoryUpdateVisual();
                        inventory.SetActive(!inventory.activeSelf);
                    }
                    if (Input.GetKeyDown(KeyCode.End))
                    {
                        Application.Quit();
                    }
                    if (Input.GetKeyDown("m"))
                    {
                        miniMap.gameObject.SetActive(!miniMap.gameObject.activeSelf);
                    }

                }
            }
        }
    }
    /// <summary>
    /// Always freezes time, even when called with false.
    /// </summary>
    public void MouseOnInventory(bool active)
    {
        inventory.SetActive(active);
        Time.timeScale = 0;
    }
}
