/*
 * Forwards pointer click, enter and exit events on this tab to its TabGroup, which swaps the tab's
 * background sprite through SetBack. Start caches the Image that SetBack needs, then registers the
 * tab with the group.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TabButton : MonoBehaviour, IPointerClickHandler, IPointerExitHandler, IPointerEnterHandler
{
    [SerializeField] private TabGroup tabGroup;
    private Image back;
    public void SetBack(Sprite sprite)
    {
        back.sprite = sprite;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        tabGroup.OnTabSelected(this);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        tabGroup.OnTabEnter(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        tabGroup.OnTabExit(this);
    }

    private void Start()
    {
        back = GetComponent<Image>();
        tabGroup.Subscribe(this);
    }
}
