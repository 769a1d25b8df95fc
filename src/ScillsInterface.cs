/*
 * Opens the skills tab and the skill-tree canvases, handing each tree the player's skills together
 * with its own slice of skill types. Start splits the types once, before TreeCommon or TreeMonster
 * can use the lists. Those methods pass the same skills object and list to both the tree and the
 * tooltip manager, then show the canvas.
 */
using static Assets.Characters.Player.PlayerSkills;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public class ScillsInterface : MonoBehaviour
{
    [SerializeField]
    private ToolTipManager toolTipManager;
    [SerializeField]
    private Canvas canvasScills;
    [SerializeField]
    private Canvas canvasCommonTree;
    [SerializeField]
    private Canvas canvasMagicTree;
    [SerializeField]
    private Canvas canvasMonsterTree;
    [SerializeField]
    private PlayerController controller;
    [SerializeField]
    private TreeCommonSkills treeCommonSkills;
    [SerializeField]
    private TreeMonsterSkills treeMonsterSkills;
    private List<SkillType> skillTypesCommon = new();
    private List<SkillType> skillTypesMonsters = new();
    private List<SkillType> skillTypes;

    public void CanvasActivate()
    {
        // TabsSkills.Update shows the canvas whose index matches this shared value. 1 is the
        // skills tab, and -1, written when the canvas is already open, hides every tab.
        TabsSkills.isActivateCanvas = canvasScills.gameObject.activeSelf ? -1 : 1;
    }

    private void Start()
    {
        // Enum.GetValues lists values in ascending numeric order. The first one is dropped, so it
        // appears in neither tree.
        skillTypes = Enum.GetValues(typeof(SkillType)).Cast<SkillType>().ToList();
        skillTypes.RemoveAt(0);

        // Types before MonsterBoost go to the common list. MonsterBoost and every type after it go
        // to the monster list, because the flag never turns back on.
        bool isSkillTypesCommonList = true;
        foreach (var skillType in skillTypes) {
            if (skillType == SkillType.MonsterBoost) isSkillTypesCommonList = false;
            if (isSkillTypesCommonList) skillTypesCommon.Add(skillType);
            else skillTypesMonsters.Add(skillType);
        }
    }

    public void TreeCommon()
    {
        treeCommonSkills.SetPlayerSkills(controller.GetPlayerSkills(), skillTypesCommon);
        toolTipManager.SetPlayerSkills(controller.GetPlayerSkills(), skillTypesCommon);
        canvasCommonTree.gameObject.SetActive(true);
    }

    public void TreeMagic()
    {
        canvasMagicTree.gameObject.SetActive(true);
    }

    public void TreeMonster()
    {
        treeMonsterSkills.SetPlayerSkills(controller.GetPlayerSkills(), skillTypesMonsters);
        toolTipManager.SetPlayerSkills(controller.GetPlayerSkills(), skillTypesMonsters);
        canvasMonsterTree.gameObject.SetActive(true);
    }
}
