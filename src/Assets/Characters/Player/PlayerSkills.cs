/*
 * Keeps a skill tree whose unlocked-skill list and spendable point count are static, so every
 * PlayerSkills instance reads and changes the same state. GetSkillRequirement maps a skill to its
 * prerequisites. CanUnlock checks them against the unlocked list. TryUnlockSkill then spends
 * points and hands off to UnlockSkill, which records the skill and raises OnSkillUnlocked.
 * GetColorSkills folds a group of skills into one of three UI colours. The list field is null
 * until SetUnlockedPlayer supplies one, so that call has to come before any lookup or unlock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Characters.Player
{
    public class PlayerSkills 
    {
        #region Enums
        /// <summary>
        /// Position in the enum sets no unlock order; the _1/_2 pairs, the capstones and the
        /// Monster chains get their order only from GetSkillRequirement.
        /// </summary>
        public enum SkillType
        {
            None,
            MaxHP_1, MaxHPAttack_1,
            MaxHP_2, MaxHPAttack_2,
            SelfHealing,
            Time_1, Koef_1,
            Time_2, Koef_2,
            DoubleAttack,
            Speed_1, Intellect_1,
            Speed_2, Intellect_2,
            Defense,
            SelfHealingMax,
            TripleAttack,
            DefenseMax,
            UltiMaximum,
            MonsterBoost,
            MonsterWeakeningAttack, MonsterWeakeningDefense, MonsterWeakeningHP, MonsterWeakeningLucky,
            MonsterWeakeningHPAttack, MonsterWeakeningHPDefense, MonsterWeakeningHPMax, MonsterWeakeningHPLucky,
            MonsterSlimeAttack, MonsterSlimeDefense, MonsterSlimeLucky,
            MonsterTrapAttack, MonsterTrapDefense, MonsterTrapLucky,
            MonsterAutoBoy,
            MonsterEnemy1, MonsterEnemy2, MonsterEnemy3, MonsterEnemy4,
            MonsterEnemy5, MonsterEnemy6, MonsterEnemy7, MonsterEnemy8, MonsterEnemy9
        }
        #endregion

        #region OnSkillUnlockedEvent
        /// <summary>
        /// Raised only from UnlockSkill, once per skill that was not already in the list.
        /// </summary>
        public event EventHandler<OnSkillUnlockedEventArgs> OnSkillUnlocked;
        public class OnSkillUnlockedEventArgs : EventArgs
        {
            public SkillType skillType;
        }
        #endregion

        /// <summary>
        /// Spendable skill points; TryUnlockSkill subtracts prices from this one shared balance.
        /// </summary>
        private static int skillsCount = 0;
        public static int SkillsCount { get => skillsCount; set => skillsCount = value; }
        /// <summary>
        /// SetUnlockedPlayer stores the caller's list itself, so unlocks added here also show in
        /// that list, and GetUnlockedSkillTypeList returns the same reference.
        /// </summary>
        private static List<SkillType> unlockedSkillTypeList;
        public static List<SkillType> GetUnlockedSkillTypeList() { return unlockedSkillTypeList; }
        /// <summary>
        /// Clears in place, which also empties the list that was passed to SetUnlockedPlayer.
        /// </summary>
        public static void SetUnlockedClear() { unlockedSkillTypeList.Clear(); }
        public static void SetUnlockedPlayer(List<SkillType> list) { unlockedSkillTypeList = list; }

        /// <summary>
        /// Checks no price or prerequisites; a skill already present is ignored and raises no
        /// event.
        /// </summary>
        private void UnlockSkill(SkillType skillType)
        {
            if (!IsSkillUnlocked(skillType))
            {
                unlockedSkillTypeList.Add(skillType);
                OnSkillUnlocked?.Invoke(this, new OnSkillUnlockedEventArgs { skillType = skillType });
            }
        }

        public bool IsSkillUnlocked(SkillType skillType)
        {
            return unlockedSkillTypeList.Contains(skillType);
        }
        
        /// <summary>
        /// True when every prerequisite is unlocked. For example, SelfHealing needs MaxHP_2 and
        /// MaxHPAttack_2, so with only MaxHP_2 unlocked the loop stops at index 1 and returns
        /// false.
        /// </summary>
        public bool CanUnlock(SkillType skillType)
        {
            List<SkillType> skillRequirementList = GetSkillRequirement(skillType);
            // Null comes from the default branch and means the skill has no prerequisites, so it
            // is always unlockable.
            if (skillRequirementList == null) return true;
            // A one-item list gives the same answer as the loop below.
            if (skillRequirementList.Count == 1)
            {
              return IsSkillUnlocked(skillRequirementList.First());
            }

            for (int i = 0; i < skillRequirementList.Count; i++)
            {
                if (!IsSkillUnlocked(skillRequirementList[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds a new list on each call. Skills with no case here get null rather than an empty
        /// list: None, the _1 tiers, MonsterBoost and MonsterEnemy1–9.
        /// </summary>
        public List<SkillType> GetSkillRequirement(SkillType skillType)
        {
            List<SkillType> prerequisiteTalentList = new List<SkillType>();
            switch (skillType)
            {
                case SkillType.MaxHP_2:
                    prerequisiteTalentList.Add(SkillType.MaxHP_1); return prerequisiteTalentList;
                case SkillType.MaxHPAttack_2:
                    prerequisiteTalentList.Add(SkillType.MaxHPAttack_1); return prerequisiteTalentList;
                case SkillType.SelfHealing:
                    prerequisiteTalentList.Add(SkillType.MaxHP_2);
                    prerequisiteTalentList.Add(SkillType.MaxHPAttack_2); return prerequisiteTalentList;
                case SkillType.Time_2:
                    prerequisiteTalentList.Add(SkillType.Time_1); return prerequisiteTalentList;
                case SkillType.Koef_2:
                    prerequisiteTalentList.Add(SkillType.Koef_1); return prerequisiteTalentList;
                case SkillType.DoubleAttack:
                    prerequisiteTalentList.Add(SkillType.Time_2);
                    prerequisiteTalentList.Add(SkillType.Koef_2); return prerequisiteTalentList;
                case SkillType.Speed_2:
                    prerequisiteTalentList.Add(SkillType.Speed_1); return prerequisiteTalentList;
                case SkillType.Intellect_2:
                    prerequisiteTalentList.Add(SkillType.Intellect_1); return prerequisiteTalentList;
                case SkillType.Defense:
                    prerequisiteTalentList.Add(SkillType.Speed_2);
                    prerequisiteTalentList.Add(SkillType.Intellect_2); return prerequisiteTalentList;
                // SelfHealingMax, TripleAttack and DefenseMax share the same three prerequisites,
                // one from each of the three branches.
                case SkillType.SelfHealingMax:
                    prerequisiteTalentList.Add(SkillType.SelfHealing);
                    prerequisiteTalentList.Add(SkillType.DoubleAttack);
                    prerequisiteTalentList.Add(SkillType.Defense); return prerequisiteTalentList;
                case SkillType.TripleAttack:
                    prerequisiteTalentList.Add(SkillType.SelfHealing);
                    prerequisiteTalentList.Add(SkillType.DoubleAttack);
                    prerequisiteTalentList.Add(SkillType.Defense); return prerequisiteTalentList;
                case SkillType.DefenseMax:
                    prerequisiteTalentList.Add(SkillType.SelfHealing);
                    prerequisiteTalentList.Add(SkillType.DoubleAttack);
                    prerequisiteTalentList.Add(SkillType.Defense); return prerequisiteTalentList;

                // The top skill needs all three capstones above, and so in turn every skill of the
                // three branches.
                case SkillType.UltiMaximum:
                    prerequisiteTalentList.Add(SkillType.SelfHealingMax);
                    prerequisiteTalentList.Add(SkillType.TripleAttack);
                    prerequisiteTalentList.Add(SkillType.DefenseMax); return prerequisiteTalentList;


                // All eight weakening skills depend on MonsterBoost alone and not on each other.
                case SkillType.MonsterWeakeningAttack:
                case SkillType.MonsterWeakeningDefense:
                case SkillType.MonsterWeakeningHP:
                case SkillType.MonsterWeakeningLucky:
                case SkillType.MonsterWeakeningHPAttack:
                case SkillType.MonsterWeakeningHPDefense:
                case SkillType.MonsterWeakeningHPMax:
                case SkillType.MonsterWeakeningHPLucky:
                    prerequisiteTalentList.Add(SkillType.MonsterBoost); return prerequisiteTalentList;



                // One strict chain runs from here: MonsterWeakeningHPMax → SlimeAttack →
                // SlimeDefense → SlimeLucky → TrapAttack → TrapDefense → TrapLucky → AutoBoy, each
                // needing the one before it.
                case SkillType.MonsterSlimeAttack:
                    prerequisiteTalentList.Add(SkillType.MonsterWeakeningHPMax); return prerequisiteTalentList;
                case SkillType.MonsterSlimeDefense:
                    prerequisiteTalentList.Add(SkillType.MonsterSlimeAttack); return prerequisiteTalentList;
                case SkillType.MonsterSlimeLucky:
                    prerequisiteTalentList.Add(SkillType.MonsterSlimeDefense); return prerequisiteTalentList;

                case SkillType.MonsterTrapAttack:
                    prerequisiteTalentList.Add(SkillType.MonsterSlimeLucky); return prerequisiteTalentList;
                case SkillType.MonsterTrapDefense:
                    prerequisiteTalentList.Add(SkillType.MonsterTrapAttack); return prerequisiteTalentList;
                case SkillType.MonsterTrapLucky:
                    prerequisiteTalentList.Add(SkillType.MonsterTrapDefense); return prerequisiteTalentList;

                case SkillType.MonsterAutoBoy:
                    prerequisiteTalentList.Add(SkillType.MonsterTrapLucky); return prerequisiteTalentList;

                default:
                    return null;
            }
        }

        // Цвет скилов
        public Color GetColorSkills(List<SkillType> skillTypes)
        {
            foreach (SkillType skillType in skillTypes)
            {
                if (!CanUnlock(skillType)) return Color_UI.ColorSkillsCanLocked;
            }
            foreach (SkillType skillType in skillTypes)
            {
                if (!IsSkillUnlocked(skillType)) return Color_UI.ColorSkillsCanUnlocked;
            }
            return Color_UI.ColorSkillsUnlocked;
        }

        // Разблокировать способность
        public bool TryUnlockSkill(SkillType skillType, int priceSkills)
        {
            if (CanUnlock(skillType) && !IsSkillUnlocked(skillType))
            {
                if(SkillsCount < priceSkills)
                {
                    return false;
                }
                else
                {
                    // Points are taken before UnlockSkill, so OnSkillUnlocked handlers already see
                    // the reduced count.
                    SkillsCount -= priceSkills;
                    UnlockSkill(skillType);
                    return true;
                }
            }
            return false;
        }

    }
}
