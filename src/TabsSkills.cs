using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one tab from the shared static index: 0 is stats, 1 is skills, 2 is armament, and -1 is
/// none.
/// </summary>
public class TabsSkills : MonoBehaviour
{
    //Тот, что стоит по умолчанию
    public static int isActivateCanvas = -1;

    [SerializeField]
    private Canvas canvasSpecific;
    [SerializeField]
    private Image canvasSpecificImage;
    [SerializeField]
    private Canvas canvasSkills;
    [SerializeField]
    private Canvas canvasCommonSkills;
    [SerializeField]
    private Image canvasSkillsImage;
    [SerializeField]
    private Canvas canvasArmament;
    [SerializeField]
    private Image canvasArmamentImage;
    [SerializeField]
    private GameObject toolTipPanelSkills;

    public void CanvasArmamentActivate()
    {
        // Sets the shared tab index to 2 for the armament tab, or to -1 if that canvas is already
        // active, so the same button toggles it off.
        isActivateCanvas = canvasArmament.gameObject.activeSelf ? -1 : 2;
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so changing isActivateCanvas from anywhere switches the tab on the
        // next frame.
        canvasSpecific.gameObject.SetActive(isActivateCanvas == 0);
        canvasSpecificImage.color = isActivateCanvas == 0 ? Color_UI.ColorTabsSkillsSelected : Color_UI.ColorTabsSkillsDeselected;

        canvasSkills.gameObject.SetActive(isActivateCanvas == 1);
        canvasSkillsImage.color = isActivateCanvas == 1 ? Color_UI.ColorTabsSkillsSelected : Color_UI.ColorTabsSkillsDeselected;

        canvasArmament.gameObject.SetActive(isActivateCanvas == 2);
        canvasArmamentImage.color = isActivateCanvas == 2 ? Color_UI.ColorTabsSkillsSelected : Color_UI.ColorTabsSkillsDeselected;

        // Closing every tab also hides the skill tooltip and the common tree, which the index
        // alone does not cover.
        if (isActivateCanvas == -1) {
            toolTipPanelSkills.SetActive(false);
            canvasCommonSkills.gameObject.SetActive(false);
        }
    }
}
