/*
 * Drives a row of settings tabs. It shows idle, hover and active sprites and activates the
 * settings page whose index matches the selected tab's sibling index. Tabs join through Subscribe,
 * and the one named TabGame becomes selected on arrival and shows page 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class TabGroup : MonoBehaviour
{
    [SerializeField] private List<TabButton> tabButtons;
    [SerializeField] private Sprite tabIdle;
    [SerializeField] private Sprite tabHover;
    [SerializeField] private Sprite tabActive;
    private TabButton selectedTab;
    [SerializeField] private List<GameObject> pageSettings;

    public void Subscribe(TabButton button)
    {
        if (tabButtons == null)
        {
            tabButtons = new List<TabButton>();
        }
        tabButtons.Add(button);
        if(button.gameObject.name == "TabGame")
        {
            selectedTab = button;
            PageIndexButton(0);
        }
    }

    public void OnTabEnter(TabButton button)
    {
        ResetTabs();
        if (selectedTab == null || button != selectedTab)
        {
            button.SetBack(tabHover);
        }
    }
    public void OnTabExit(TabButton button)
    {
        ResetTabs();
    }

    public void OnTabSelected(TabButton button)
    {
        selectedTab = button;
        ResetTabs();
        button.SetBack(tabActive);
        // Page choice depends on hierarchy order: the third child tab has index 2 and shows
        // pageSettings[2], so the tab order must match the page list.
        int index = button.transform.GetSiblingIndex();
        PageIndexButton(index);
    }

    private void PageIndexButton(int index)
    {
        // Every other page is deactivated; an index at or past the page count hides them all.
        for (int i = 0; i < pageSettings.Count; i++)
        {
            pageSettings[i].SetActive(i == index);
        }
    }

    public void ResetTabs()
    {
        foreach (TabButton button in tabButtons)
        {
            // Skipping the selected tab keeps its active sprite through hover and exit resets.
            if(selectedTab != null && button == selectedTab){ continue; }
            button.SetBack(tabIdle);
        }
    }
}
