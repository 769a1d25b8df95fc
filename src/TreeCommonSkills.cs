/*
 * Colours the nodes and connecting lines of a skill tree from the player's skill state.
 * SetPlayerSkills must run first, because it supplies the skills object and type list that
 * UpdateVisuals walks. After that, each unlock event refreshes the point counter and redraws the
 * whole tree.
 */
using static Assets.Characters.Player.PlayerSkills;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TreeCommonSkills : MonoBehaviour
{
    private Assets.Characters.Player.PlayerSkills skills;
    private List<SkillType> skillTypes;
    [SerializeField]
    private TextMeshProUGUI skillsPoint;

    public void SetPlayerSkills(Assets.Characters.Player.PlayerSkills skills, List<SkillType> commonSkillTypes)
    {
        this.skills = skills;
        // SkillsCount is read from the PlayerSkills type, not from the skills instance passed in.
        skillsPoint.text = Assets.Characters.Player.PlayerSkills.SkillsCount.ToString();
        skillTypes = commonSkillTypes;
        // The handler is removed before it is added, so opening the tree again keeps one handler
        // and the tree is redrawn once per unlock.
        skills.OnSkillUnlocked -= Skills_OnSkillUnlocked;
        skills.OnSkillUnlocked += Skills_OnSkillUnlocked;
        UpdateVisuals();
    }

    private void Skills_OnSkillUnlocked(object sender, Assets.Characters.Player.PlayerSkills.OnSkillUnlockedEventArgs e)
    {
        skillsPoint.text = Assets.Characters.Player.PlayerSkills.SkillsCount.ToString();
        UpdateVisuals();
    }

    public void ExitCommonTree() => gameObject.SetActive(false);

    public void UpdateVisuals()
    {
        for (int i = 0; i < skillTypes.Count; i++)
        {
            // Each type needs a child named exactly as its enum value under ImageTree/Skills. If
            // that child is missing, Find returns null and GetComponent throws.
            Transform skillsCanvas = transform.Find("ImageTree").Find("Skills").Find($"{skillTypes[i]}");
            Image imageSkill = skillsCanvas.GetComponent<Image>();
            // Unlocked is checked first, so an unlocked node never shows the can-unlock colour.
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

            // The node's lines take its colour first; VisualUpdateLine may then recolour the lines
            // under CanvasImage.
            UpdateLine(skillsCanvas, imageSkill);
            VisualUpdateLine(i, skillsCanvas);
        }
    }

    private void UpdateLine(Transform skillsCanvas, Image imageSkill)
    {
        // Lines must be named from ImageLine0 upward without gaps. The loop stops at the first
        // missing index and never looks past ImageLine9.
        for (int i = 0; i < 10; i++) {
            Transform lineSkillImage = skillsCanvas.Find("ImageLine" + i);
            if (lineSkillImage == null) break;
            lineSkillImage.GetComponent<Image>().color = imageSkill.color;
        }
    }

    private void VisualUpdateLine(int i, Transform skillsCanvas)
    {
        List<SkillType> skillTypeList = skills.GetSkillRequirement(skillTypes[i]);
        // Only a skill with three or more requirements gets its CanvasImage lines coloured, using
        // the colour GetColorSkills derives from that list. A null list is skipped.
        if (skillTypeList != null && skillTypeList.Count >= 3)
        {
            Color color = skills.GetColorSkills(skillTypeList);
            for (int j = 0; j < 10; j++)
            {
                Transform canvasSkills = skillsCanvas.Find("CanvasImage");
                if (canvasSkills == null) break;
                Transform lineSkillImage = canvasSkills.Find("ImageLine" + j);
                if (lineSkillImage == null) break;
                lineSkillImage.GetComponent<Image>().color = color;
            }
        }
    }
}
