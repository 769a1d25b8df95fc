/*
 * Handles the pointer on a skill icon and drives a shared tooltip panel through ToolTipManager.
 * Only objects tagged SkillCommon react. Entering shows the tooltip, leaving hides it, and
 * clicking first asks the manager to unlock the skill named after the clicked object, then fills
 * the tooltip again. The serialized min vector sets the panel's anchors, pivot and offset
 * direction relative to the icon, and max sets the upper anchor.
 */
using UnityEngine;
using Assets.Characters.Player;
using UnityEngine.EventSystems;

public class ToolTip : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler, IPointerExitHandler
{
    
    private const string skillTag = "SkillCommon";
    [SerializeField] ToolTipManager toolTipManager;
    [Header("В центре:\nMin 0 0\nMax 1 1")]
    [Header("Нижний левый угол:\nMin 0 0\nMax 0 0")]
    [Header("Нижний середина:\nMin 0.5 0\nMax 0.5 0")]
    [Header("Нижний правый угол:\nMin 1 0\nMax 1 0")]
    [Header("Верхний левый угол:\nMin 0 1\nMax 0 1")]
    [Header("Верхняя середина:\nMin 0.5 1\nMax 0.5 1")]
    [Header("Верхний правый угол:\nMin 1 1\nMax 1 1")]

    [SerializeField] Vector2 min;
    [SerializeField] Vector2 max;
    [Header("Название")]
    [SerializeField] string nameSkill;
    [Header("Описание")]
    [SerializeField] string descriptionSkills;
    [Header("Цена")]
    [SerializeField] int priceSkills;
    
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        // The tag is read from the object the pointer entered, not from this component's own
        // object.
        if (eventData.pointerEnter.tag == skillTag)
        {
            TolTipInfoSkill(eventData);
        }
        
    }

    private void TolTipInfoSkill(PointerEventData eventData)
    {
        //Назначаем опоры
        toolTipManager.GetComponent<RectTransform>().anchorMin = min;
        toolTipManager.GetComponent<RectTransform>().anchorMax = max;
        // The pivot is set to the same point as the lower anchor, so the panel extends away from
        // that corner; for example, min (0,0) makes it grow up and to the right.
        toolTipManager.GetComponent<RectTransform>().pivot = min;


        //Добавление значений:
        UnityEngine.UI.Image image = eventData.pointerEnter.GetComponent<UnityEngine.UI.Image>();
        // This is a small world-space offset from the icon whose signs depend on min. Traced: min
        // (0.5,1) gives (0,-0.12), min (1,1) gives (-0.12,0.12), and min (0,0) gives (-0.12,0.12).
        Vector3 off = new Vector3(0.12f, 0.12f, 0);
        // A 0.5 on either axis means an edge middle: there is no horizontal shift, and the
        // vertical shift points up only when min.y is exactly 0.
        if (min.x == 0.5 || min.y == 0.5)
        {
            off.x = 0; off.y *= min.y == 0 ? 1 : -1;
        }
        else if (min.y > 0.5f)
        {
            off.x *= min.x == 0 ? 1 : -1;
        }
        else if (min.y < 0.5f)
        {
            off.x *= min.x == 0 ? -1 : 1;
        }
        toolTipManager.GetComponent<RectTransform>().position = eventData.pointerEnter.GetComponent<RectTransform>().position + off;

        toolTipManager.SetAndShowToolTip(image, nameSkill, descriptionSkills, priceSkills);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if(eventData.pointerEnter.tag == skillTag)
        {
            toolTipManager.HideToolTip();
        }
        

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.pointerEnter.tag == skillTag)
        {
            //отпраляем на проверку - есть ли нужно требование для разблокировки скилла.
            //и есть ли нужные навыки:
            toolTipManager.ValidateUnlocked(eventData.pointerClick.name,priceSkills);

            // Filling the tooltip again after the unlock attempt reads the icon colour once more,
            // so the status text matches the icon at that moment.
            TolTipInfoSkill(eventData);
        }
    }
    
}
