/*
 * Swaps between the main menu grid and the settings panel, so exactly one of the two is active
 * after either call.
 */
using UnityEngine;

public class ClickSetting : MonoBehaviour
{
    [SerializeField] private GameObject gridMenu;
    [SerializeField] private GameObject settings;

    public void OpenSettings()
    {
        gridMenu.SetActive(false);
        settings.SetActive(true);
    }
    public void CloseSettings()
    {
        gridMenu.SetActive(true);
        settings.SetActive(false);
    }
}
