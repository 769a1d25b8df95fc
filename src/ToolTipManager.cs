/*
 * Owns the skill tooltip panel. It fills the panel with a skill's sprite, name, description, price
 * and status, and runs the unlock checks that a ToolTip click requests. The status comes from the
 * icon's colour, not from the skill data. Unlocking goes through the PlayerSkills object and skill
 * type list passed to SetPlayerSkills, which must be called before the first click because
 * ValidateUnlocked reads both. A help line explains why an unlock did not happen and is hidden
 * together with the panel.
 */
using Assets.Characters.Player;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ToolTipManager : MonoBehaviour
{
    private PlayerSkills skills;
    [SerializeField] private Image imageSkill;

    [SerializeField] private TextMeshProUGUI txtNameSkills;
    [SerializeField] private TextMeshProUGUI txtStatusSkills;
    [SerializeField] private TextMeshProUGUI txtDescriptionSkills;
    [SerializeField] private TextMeshProUGUI txtPriceSkills;

    [SerializeField] private TextMeshProUGUI txtHelpSkills;


    List<PlayerSkills.SkillType> skillTypes;



    /// <summary>
    /// The panel starts hidden; SetAndShowToolTip makes it visible.
    /// </summary>
    private void Start()
    {
        gameObject.SetActive(false);
        
    }

    public void SetAndShowToolTip(Image imgSkill,string nameSkill, string description,int price)
    {
        imageSkill.sprite = imgSkill.sprite;
        

        txtNameSkills.text = nameSkill;

        
        
        Color c = imgSkill.color;

        string txt = "";

        // The icon colour picks the status. The blocked colour is copied to the status text. An
        // icon in the not-active colour is reported as unlocked, using the active text colour. Any
        // other colour is reported as not activated, using the not-active text colour.
        if (c == Color_UI.ColorToolTipBlocked)
        {
            txtStatusSkills.color = c;
            txt = "Заблокирован";
        }
        else if(c == Color_UI.ColorToolTipNotActive)
        {
            txtStatusSkills.color = Color_UI.ColorToolTipActive;
            txt = "Разблокирован";
        }
        else
        {
            txtStatusSkills.color = Color_UI.ColorToolTipNotActive;
            txt = "Не активирован";
            
        }
        txtStatusSkills.text = txt;

        txtDescriptionSkills.text = description;
        txtPriceSkills.text = price.ToString();
        gameObject.SetActive(true);


    }

    public void HideToolTip()
    {
        gameObject.SetActive(false);
        // The help line is hidden too, so an old unlock message does not show up with the next
        // tooltip.
        txtHelpSkills.gameObject.SetActive(false);
    }

    public void SetPlayerSkills(PlayerSkills skills,List<PlayerSkills.SkillType> skillTypes)
    {
        this.skills = skills;
        this.skillTypes = skillTypes;
    }

    private void AddHelpSkillsToolTip(string text)
    {
        txtHelpSkills.text = text;
        txtHelpSkills.gameObject.SetActive(true);
    }

    /// <summary>
    /// Searches the list for the skill type whose enum name equals the clicked object's name; if
    /// none matches, SkillType.None is used. Three checks then run in order: already unlocked,
    /// prerequisites met, and enough points for priceSkills. The first check that fails shows its
    /// message and stops the method.
    /// </summary>
    public void ValidateUnlocked(string name, int priceSkills)
    {
        PlayerSkills.SkillType skillType = PlayerSkills.SkillType.None;
        for(int i = 0; i < skillTypes.Count; i++)
        {
            
            if (skillTypes[i].ToString() == name)
            {
                skillType = skillTypes[i];
                break;
            }
        }

        

        if (skills.IsSkillUnlocked(skillType))
        {
            //значит пытается разблокировать уже разблокированный скилл - молим о помощи.
            AddHelpSkillsToolTip("Навык уже разблокирован!");
            return;
        }
        if (!skills.CanUnlock(skillType))
        {
            AddHelpSkillsToolTip("Навык заблокирован!\n\rРазблокируйте предыдущие навыки!");
            return;
        }
        // When TryUnlockSkill succeeds, the help line is left unchanged, so success shows no
        // message here.
        if (!skills.TryUnlockSkill(skillType,priceSkills))
        {
            AddHelpSkillsToolTip("Не хватает очков навыков!");
            return;
            
        }
    }
}
