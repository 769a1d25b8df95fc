/*
 * Tints this object's TextMeshPro text light blue while the mouse is over it and sets it back to
 * white when the mouse leaves.
 */
using TMPro;
using UnityEngine;

public class MouseOverColor : MonoBehaviour

{
    private TextMeshProUGUI text;

    private void Start()
    {
        text = GetComponent<TextMeshProUGUI>();
    }

    public void OnMouseEnter()
    {
        text.color = new Color32(78, 181, 243, 255);
    }

    public void OnMouseExit()
    {
        text.color = Color.white;
    }
}
