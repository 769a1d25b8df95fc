/*
 * Makes a magic-tree node clickable: a click opens its info in TreeMagicSkills, and hovering tints
 * its image with the base magic color, restoring the color saved on enter when the pointer leaves.
 */
using UnityEngine;
using static Assets.Characters.Player.PlayerMagic;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MagicClick : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] TreeMagicSkills treeMagicSkills;
    [SerializeField] MagicType magicType;
    Color colorStart;
    public void OnPointerClick(PointerEventData eventData)
    {
        treeMagicSkills.EnterMagicInfo(magicType, eventData.pointerClick.GetComponent<Image>());
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        colorStart = GetComponent<Image>().color;
        GetComponent<Image>().color = Color_UI.ColorMagicBase;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        GetComponent<Image>().color = colorStart;
    }
}
