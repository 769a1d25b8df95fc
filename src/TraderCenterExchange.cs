/*
 * Rearranges the inventory UI while the player's collider is inside this trader's 2D trigger: two
 * icons swap visibility, the inventory panels shift by fixed offsets and the inventoryPath objects
 * hide. Exit applies the negated offsets, so enters and exits must pair or the layout drifts. A
 * static flag shared by all instances records whether the player is inside. TraderExit closes both
 * canvases, resets each deal image and restores time scale 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TraderCenterExchange : MonoBehaviour
{
  [SerializeField]
  private Canvas canvasEnterTrader;
  [SerializeField]
  private Canvas inventory;
  [SerializeField]
  private GameObject inventoryPanelBack;
  [SerializeField]
  private GameObject inventoryBack;
  [SerializeField]
  private List<GameObject> inventoryPath;
  [SerializeField]
  private Image interfaceIconG;
  [SerializeField]
  private Image interfaceIconI;
  [SerializeField]
  private ChangeTraderDeal changeTraderDeal;
  private Vector2 offsetMin = new(-100f, 0f);
  private Vector2 offsetMax = new(-50f, 0f);
  private Vector3 offsetInventory = new(300f, 0f, 0f);
  private static bool isTriggerEnter = false;

  public static bool GetIsTriggerEnter()
  {
    return isTriggerEnter;
  }

  private void OnTriggerEnter2D(Collider2D col)
  {
    if (col.name == "Player")
    {
      interfaceIconG.color = Color_UI.ColorChangeTraderNonInvisible;
      interfaceIconI.color = Color_UI.ColorChangeTraderInvisible;
      InitTrader(offsetMin, offsetMax, offsetInventory, true);
    }
  }

  private void InitTrader(Vector2 offsetMins, Vector2 offsetMaxs, Vector3 offsets, bool isEnter)
  {
    // Entry adds x -100 to the left edge and -50 to the right edge, so the panel widens by 50 and
    // shifts left; exit subtracts the same amounts.
    inventoryPanelBack.GetComponent<RectTransform>().offsetMin += offsetMins;
    inventoryPanelBack.GetComponent<RectTransform>().offsetMax += offsetMaxs;
    var rect = inventoryBack.GetComponent<RectTransform>();
    rect.localPosition -= offsets;
    inventoryPath.ForEach(x => x.SetActive(!isEnter));
    isTriggerEnter = isEnter;
  }

  private void OnTriggerExit2D(Collider2D col)
  {
    if (col.name == "Player")
    {
      interfaceIconG.color = Color_UI.ColorChangeTraderInvisible;
      interfaceIconI.color = Color_UI.ColorChangeTraderNonInvisible;
      InitTrader(-offsetMin, -offsetMax, -offsetInventory, false);
    }
  }

  public void TraderExit()
  {
    canvasEnterTrader.gameObject.SetActive(false);
    inventory.gameObject.SetActive(false);
    for (int i = 0; i < changeTraderDeal.N; i++)
    {
      changeTraderDeal.InitImageActiveOff(i);
    }
    Time.timeScale = 1f;
  }
}
