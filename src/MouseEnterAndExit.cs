/*
 * Shows a help canvas while the pointer is over this UI element and hides it on leaving, invoking
 * the Inspector-assigned enter and exit events first.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class MouseEnterAndExit : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
{
  [SerializeField]
  private Canvas canvasSpecificHelp;
  public UnityEvent onPointerEnter;
  public UnityEvent onPointerExit;

  public void OnPointerEnter(PointerEventData eventData)
  {
    onPointerEnter.Invoke();
    canvasSpecificHelp.gameObject.SetActive(true);
  }
  public void OnPointerExit(PointerEventData eventData)
  {
    onPointerExit.Invoke();
    canvasSpecificHelp.gameObject.SetActive(false);
  }
}
