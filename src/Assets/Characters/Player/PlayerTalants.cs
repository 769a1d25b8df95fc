/*
 * Stores talent points and five stat levels in static state. Each stat property returns (current
 * level, bonus of the next level, talent cost), and once a stat hits its cap the bonus and cost
 * are both -1. Setters keep only Item1 of the tuple, and getters recompute the rest from the level
 * each time. IsLevelUpgrade compares those computed costs against a talent count given by the
 * caller.
 */
using UnityEngine;

namespace Assets.Characters.Player
{
   // Вся информация по улучшениям 
   public static class PlayerTalants
   {
        /// <summary>
        /// Talent point pool; IsLevelUpgrade does not read it but takes its count as a parameter.
        /// </summary>
        private static int talant = 0;
        public static int CountTalant { get => talant; set => talant = value; }
        private static int lvlAttack = 0;
        private static int lvlDefence = 0;
        private static int lvlMana = 0;
        private static int lvlIntellect = 0;
        private static int lvlLucky = 0;

        /// <summary>
        /// Cost grows by one every three levels: level/3 + 1, so level 7 costs 3. Bonus is 1 up to
        /// level 5, 2 for 6–8, 3 for 9–29 and 5 above that. A negative level matches no case and
        /// keeps a bonus of 0.
        /// </summary>
        public static (int, int, int) LvlAttack
        {
            get
            {
                int bonus = 0;
                int costTalant = (lvlAttack / 3) + 1;
                switch (lvlAttack)
                {
                    case int n when (n <= 5 && n >=0) : bonus = 1;
                        break;
                    case int n when (n <= 8 && n > 5) : bonus = 2;
                        break;
                    case int n when (n <= 29 && n > 8) : bonus = 3;
                        break;
                    case int n when (n > 29): bonus = 5;
                        break;
                }
                // The cap hits at level 39 and above, because 39 + 1 reaches 40.
                if ((lvlAttack + 1) >= 40) return (lvlAttack, -1, -1);
                else return (lvlAttack, bonus, costTalant);
            }

            // Bonus and cost in the assigned tuple are ignored.
            set { lvlAttack = value.Item1; }
        }

        /// <summary>
        /// Same cost rule as attack, with fractional bonus tiers: level 10 gives (10, 0.03, 4).
        /// Capped from level 24, since 24 + 1 reaches 25.
        /// </summary>
        public static (int, float, int) LvlDefence
        {
            get
            {
                float bonus = 0;
                int costTalant = (lvlDefence / 3) + 1;
                switch (lvlDefence)
                {
                    case int n when (n <= 5 && n >= 0): bonus = 0.01f;
                        break;
                    case int n when (n <= 8 && n > 5): bonus = 0.02f;
                        break;
                    case int n when (n <= 15 && n > 8): bonus = 0.03f;
                        break;
                    case int n when (n > 15): bonus = 0.04f;
                        break;
                }
                if ((lvlDefence + 1) >= 25) return (lvlDefence, -1f, -1);
                else return (lvlDefence, bonus, costTalant);
            }
            set { lvlDefence = value.Item1; }
        }

        public static (int, int, int) LvlMana
        {
            // Fixed bonus 5 and cost 3 at every level, with no cap.
            get => (lvlMana, 5, 3);
            set { lvlMana = value.Item1; }
        }

        public static (int, int, int) LvlIntellect
        {
            get
            {
                // Levels 0–4 each give bonus 1 for cost 4; the cap is reached at 5.
                if (lvlIntellect >= 5) return (lvlIntellect, -1, -1);
                else return (lvlIntellect, 1, 4);
            }
            set { lvlIntellect = value.Item1;  }
        }
        public static (int, int, int) LvlLucky
        {
            get
            {
                // Cost is level + 1, so level 3 costs 4; at level 14 the cost would be 15, which
                // counts as capped.
                int cost = lvlLucky + 1;
                if (cost >= 15) return (lvlLucky, -1, -1);
                return (lvlLucky, 5, cost);
            }
            set { 
                lvlLucky = value.Item1; 
            }
        }
        /// <summary>
        /// Selects a stat by n (1 attack, 2 defence, 3 mana, 4 intellect, 5 luck). It is true when
        /// the stat's talent cost is no more than countTalant, and any other n gives false. It does not check the
        /// caps above.
        /// </summary>
        public static bool IsLevelUpgrade(int n, int countTalant)
        {
            // Unknown values of n skip every case and reach the final false.
            switch (n)
            {
                case 1: if (LvlAttack.Item3 <= countTalant) return true;
                    break;
                case 2: if (LvlDefence.Item3 <= countTalant) return true;
                    break;
                case 3: if (LvlMana.Item3 <= countTalant) return true;
                    break;
                case 4: if (LvlIntellect.Item3 <= countTalant) return true;
                    break;
                case 5: if (LvlLucky.Item3 <= countTalant) return true;
                    break;
            }
            return false;
        }

    }
}
