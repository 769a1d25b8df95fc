/*
 * Holds a serializable snapshot of the player's state, gathered from the static PlayerCharacter,
 * PlayerTalants, PlayerMagic and PlayerSkills members. SaveChanges copies the current stats,
 * talent levels, magic slots, purchase map, skill list and defeated-enemy list into the
 * properties. InitPositionPlayer records the position on its own, so a caller that wants both
 * position and stats must call both. Until SaveChanges runs, the property initializers supply the
 * starting values.
 */
namespace Assets.Characters.Player
{
    [System.Serializable]
    public class DataPlayerSerializer
    {
        // Player PlayerCharacter
        public float PositionX { get; set; }
        public float PositionY { get; set; }
        public float PositionZ { get; set; }

        public float Attack { get; set; } = 3;
        public float Defense { get; set; } = 0.15f;
        public float Health { get; set; } = 30;
        public float HealthMax { get; set; } = 30;
        public int Mana { get; set; } = 10;
        public int ManaMax { get; set; } = 30;
        public float Speed { get; set; } = 1f;
        public float Intellect { get; set; } = 5f;
        public float Lucky { get; set; } = 15f;
        public float Ratio { get; set; }
        public int Level { get; set; } = 99;
        public int Exp { get; set; }
        /// <summary>
        /// SaveChanges never assigns ExpAll, so it keeps its initial 0 or whatever a deserializer
        /// wrote into it.
        /// </summary>
        public int ExpAll { get; set; }
        public int Money { get; set; } = 10000;
        // PlayerTalants

        public int CountTalant { get; set; } = 10000;
        /// <summary>
        /// Each talent is stored as a three-part tuple copied whole from PlayerTalants. LvlDefence
        /// differs from the others by carrying a float in its middle element.
        /// </summary>
        public (int,int,int) LvlAttack { get; set; } = (0,0,0);

        public (int,float, int) LvlDefence { get; set; } = (0,0,0);
        public (int, int, int) LvlMana { get; set; } = (0,0,0);
        public (int, int, int) LvlIntellect { get; set; } = (0,0,0);
        public (int, int, int) LvlLucky { get; set; } = (0, 0, 0);
        // PlayerMagic
        public PlayerMagic.MagicType Slot1 { get; set; }
        public PlayerMagic.MagicType Slot2 { get; set; }
        public PlayerMagic.MagicType Slot3 { get; set; }
        /// <summary>
        /// Maps each magic to whether it was bought. A magic may be missing from the map entirely,
        /// which PlayerMagic.isMagicBy reads as not bought.
        /// </summary>
        public System.Collections.Generic.Dictionary<PlayerMagic.MagicType, bool> ByMagicType { get; set; } = new System.Collections.Generic.Dictionary<PlayerMagic.MagicType, bool>();

        //PlayerSkills
        public int SkillsCount { get; set; } = 10000;
        public System.Collections.Generic.List<PlayerSkills.SkillType> List { get; set; } = new System.Collections.Generic.List<PlayerSkills.SkillType>();
        public System.Collections.Generic.List<string> EnemyDefeated { get; set; } = new System.Collections.Generic.List<string>();
        //Сохранення общего
        public void SaveChanges()
        {
            // Every stat is overwritten from the live static state, so each call replaces the
            // previous snapshot instead of merging with it.
            Attack = PlayerCharacter.Attack;
            Defense = PlayerCharacter.Defense;
            Health = PlayerCharacter.Health;
            HealthMax = PlayerCharacter.HealthMax;
            Mana = PlayerCharacter.Mana;
            ManaMax = PlayerCharacter.ManaMax;
            Speed = PlayerCharacter.Speed;
            Intellect = PlayerCharacter.Intellect;
            Lucky = PlayerCharacter.Lucky;
            Ratio = PlayerCharacter.Ratio;
            Level = PlayerCharacter.Level;
            Exp = PlayerCharacter.Exp;
            Money = PlayerCharacter.Money;

            CountTalant = PlayerTalants.CountTalant;
            LvlAttack = PlayerTalants.LvlAttack;
            LvlDefence = PlayerTalants.LvlDefence;
            LvlMana = PlayerTalants.LvlMana;
            LvlIntellect = PlayerTalants.LvlIntellect;
            LvlLucky = PlayerTalants.LvlLucky;
            
            Slot1 = PlayerMagic.slot1;
            Slot2 = PlayerMagic.slot2;
            Slot3 = PlayerMagic.slot3;
            // GetByMagicTypeDictionary hands back PlayerMagic's own dictionary instance, so this
            // property and the live purchase map are the same object until either side is
            // replaced.
            ByMagicType = PlayerMagic.GetByMagicTypeDictionary();
            
            SkillsCount = PlayerSkills.SkillsCount;
            List = PlayerSkills.GetUnlockedSkillTypeList();

            EnemyDefeated = PlayerCharacter.EnemyDefeated;
        }
        /// <summary>
        /// The position is kept apart from SaveChanges. For example, (1.5, 0, -2) is stored as
        /// PositionX 1.5, PositionY 0 and PositionZ -2.
        /// </summary>
        public void InitPositionPlayer(float x, float y, float z)
        {
            PositionX = x;
            PositionY = y;
            PositionZ = z;
        }
    }
}
