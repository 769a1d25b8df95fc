/*
 * Forwards a click to the trader deal, passing the shown result sprite and text, only when this
 * button is interactable and its buttonText child shows the fixed selection label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TriggerClickTraderLIst : MonoBehaviour, IPointerClickHandler
{
  [SerializeField]
  private Image imageResult;
  [SerializeField]
  private TextMeshProUGUI textResultText;
  [SerializeField]
  private ChangeTraderDeal changeTraderDeal;

  public void OnPointerClick(PointerEventData eventData)
  {
    var button = this.GetComponent<Button>();
    var text = this.transform.Find("buttonText").GetComponent<TextMeshProUGUI>();
    if (button.interactable && text.text == "Выбрать")
    {
      changeTraderDeal.ClickListGetChange(imageResult.sprite, textResultText.text);
    }
  }
}
