/*
 * Shows a shared tooltip canvas while the pointer is over a magic icon, filling it with the
 * description looked up from the icon's sprite, and hides it on exit or destroy. In PVP mode it
 * also copies the hovered icon's rollback text and sprite into the assigned fields.
 */
using static Assets.Characters.Player.PlayerMagic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DamageMagicEnter : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    Canvas canvasDamageMagic;
    TextMeshProUGUI textDamageMagic;

    [SerializeField] bool isPVP;
    [SerializeField] TextMeshProUGUI textRollback;
    [SerializeField] Image imageMagic;

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The canvas and text are found by tag on every enter, and are cached only so that exit
        // and destroy can hide them.
        canvasDamageMagic = GameObject.FindGameObjectWithTag("DamageMagicCanvas").GetComponent<Canvas>();
        canvasDamageMagic.enabled = true;

        textDamageMagic = GameObject.FindGameObjectWithTag("DamageMagicText").GetComponent<TextMeshProUGUI>();

        string message = DamageMagic.GetDescriptionMagicInfoType(DamageMagic.GetMagicInfoType(eventData.pointerEnter.GetComponent<Image>().sprite));
        textDamageMagic.text = message;

        if (!isPVP)
        {
            return;
        }
        // The hovered object must have a child named Rollback with a text component.
        if (textRollback != null)
        {
            textRollback.text = eventData.pointerEnter.transform.Find("Rollback").GetComponent<TextMeshProUGUI>().text;
        }
        if (imageMagic != null)
        {
            imageMagic.sprite = eventData.pointerEnter.GetComponent<Image>().sprite;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (canvasDamageMagic == null || textDamageMagic == null)
        {
            return;
        }
        canvasDamageMagic.enabled = false;

        textDamageMagic.text = "Какой-то текст";
    }
    private void OnDestroy()
    {
        if (canvasDamageMagic == null)
        {
            return;
        }
        canvasDamageMagic.enabled = false;
    }
}
