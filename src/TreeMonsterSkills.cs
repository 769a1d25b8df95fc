/*
 * Colours the icons of one skill tree by state (unlocked, unlockable, or neither) and gives the
 * connecting line images the same colours. SetPlayerSkills must be called before anything else. It
 * stores the PlayerSkills instance and the list of skill types, shows the static SkillsCount,
 * subscribes to OnSkillUnlocked and paints the tree. After that, every unlock refreshes the count
 * and repaints the whole tree. Each icon is located by a child path built from the skill type's
 * name.
 */
using Assets.Characters.Player;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TreeMonsterSkills : MonoBehaviour
{
    private PlayerSkills skills;
    private List<PlayerSkills.SkillType> skillTypes;
    [SerializeField] private TextMeshProUGUI skillsPoint;

    public void SetPlayerSkills(PlayerSkills skills, List<PlayerSkills.SkillType> monsterSkillTypes)
    {
        this.skills = skills;
        skillsPoint.text = PlayerSkills.SkillsCount.ToString();
        skillTypes = monsterSkillTypes;
        skills.OnSkillUnlocked -= Skills_OnSkillUnlocked;
        skills.OnSkillUnlocked += Skills_OnSkillUnlocked;
        UpdateVisuals();
    }

    /// On Action skill 
    private void Skills_OnSkillUnlocked(object sender, PlayerSkills.OnSkillUnlockedEventArgs e)
    {
        skillsPoint.text = PlayerSkills.SkillsCount.ToString();
        UpdateVisuals();
    }

    /// On Action button click
    public void ExitMonsterTree()
    {
        gameObject.SetActive(false);
    }

    ///  Обновление линии связи
    public void UpdateVisuals()
    {
        for (int i = 0; i < skillTypes.Count; i++)
        {
            // Expects a child named exactly as the enum value prints; skill type X resolves to
            // ImageTree/Skills/X, and a missing child leaves skillsCanvas null.
            Transform skillsCanvas = transform.Find("ImageTree").Find("Skills").Find($"{skillTypes[i]}");
            Image imageSkill = skillsCanvas.GetComponent<Image>();
            if (skills.IsSkillUnlocked(skillTypes[i]))
            {
                imageSkill.color = Color_UI.ColorSkillsUnlocked;
            }
            else
            {
                if (skills.CanUnlock(skillTypes[i]))
                {
                    imageSkill.color = Color_UI.ColorSkillsCanUnlocked;

                }
                else
                {
                    imageSkill.color = Color_UI.ColorSkillsCanLocked;
                }
            }
            // Direct line children take the icon's colour, so a line reads the same as the skill
            // it leads into.
            UpdateLine(skillsCanvas, imageSkill);
            VisualUpdateLine(i, skillsCanvas);
        }
    }
    private void UpdateLine(Transform skillsCanvas, Image imageSkill)
    {
        // Colours ImageLine0 through ImageLine9 and stops at the first missing index; with
        // ImageLine0, ImageLine1 and ImageLine3 present, only the first two change.
        for (int j = 0; j < 10; j++)
        {
            Transform imageLine = skillsCanvas.Find($"ImageLine{j}");
            if (imageLine == null)
            {
                break;
            }
            imageLine.GetComponent<Image>().color = imageSkill.color;
        }
    }
    private void VisualUpdateLine(int i, Transform skillsCanvas)
    {
        List<PlayerSkills.SkillType> skillTypeList = skills.GetSkillRequirement(skillTypes[i]);
        if (skillTypeList != null)
        {
            // Only skills with three or more requirements get their CanvasImage lines coloured,
            // using a colour computed by GetColorSkills from the whole requirement list instead of
            // the skill's own state.
            if (skillTypeList.Count >= 3)
            {
                Color color = skills.GetColorSkills(skillTypeList);
                for (int j = 0; j < 10; j++)
                {
                    Transform canvasImage = skillsCanvas.Find("CanvasImage");
                    if (canvasImage == null)
                    {
                        break;
                    }
                    Transform imageLine = canvasImage.Find($"ImageLine{j}");
                    if (imageLine == null)
                    {
                        break;
                    }
                    imageLine.GetComponent<Image>().color = color;
                }
            }
        }
    }
}
