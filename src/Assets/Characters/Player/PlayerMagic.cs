/*
 * Keeps the player's spell state in static fields: a purchase map from MagicType to a bought flag,
 * and three equip slots. Info builds a fresh MagicInfo for a spell from a fixed table, giving its
 * cost, level gate, cooldown, duration and a DamageMagic map from effect kinds to numbers.
 * magicByKeyUpdate combines isMagicBy, GetMagicRequirement and Info to check ownership,
 * prerequisite, level and money before charging PlayerCharacter.Money. SlotUse, SlotNotUse,
 * isMagicUse and isSlotOccupied manage and report the three slots. The Get/Set dictionary pair
 * lets save and load code exchange the purchase map.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Assets.Characters.Player
{
    public static class PlayerMagic
    {
        /// <summary>
        /// A missing key means not bought, but a key can also hold false after a failed purchase.
        /// SetByMagicTypeDictionary replaces this field wholesale.
        /// </summary>
        private static Dictionary<MagicType, bool> byMagicType = new Dictionary<MagicType, bool>();
        /// <summary>
        /// Slots start as None, the enum's zero value. SlotUse and isSlotOccupied treat None as a
        /// free slot.
        /// </summary>
        public static MagicType slot1;
        public static MagicType slot2;
        public static MagicType slot3;
        /// <summary>
        /// The spells form five groups of five. Each group is a chain that GetMagicRequirement
        /// follows in declaration order, e.g. Fireball, Lighthing, SwordAsura, ThePoisonedSword,
        /// CriticaShot. Inserting or reordering members shifts their underlying integers, which
        /// matters to anything that stored them as numbers.
        /// </summary>
        public enum MagicType
        {
            None,
            Fireball,
            Lighthing,
            SwordAsura,
            ThePoisonedSword,
            CriticaShot,

            AbsoluteZero,
            FallingMeteor,
            IceDeath,
            Uraganlda,
            IceSharpening,

            Health1,
            Health2,
            Health3,
            DivineLight,
            FullRecovery,

            DefenceIron,
            CounterAttack,
            Fearlessness,
            DivineProtection,
            Impenetrable,

            LoversSun,
            LoversUniverse,
            DiscoDance,
            RockSollo,
            MoneyIsInfinite,

        }

        /// <summary>
        /// Returns the live instance, not a copy, so changes made through the result act on
        /// isMagicBy directly.
        /// </summary>
        public static Dictionary<MagicType, bool> GetByMagicTypeDictionary()
        {
            return byMagicType;
        }
        /// <summary>
        /// Replaces the map with the caller's instance. A null argument would make later isMagicBy
        /// calls throw, because ContainsKey would run on a null reference.
        /// </summary>
        public static void SetByMagicTypeDictionary(Dictionary<MagicType, bool> byDictionary)
        {
            byMagicType = byDictionary;
        }
        /// <summary>
        /// Plain data returned by Info. Its setters are internal, so only this assembly fills them.
        /// </summary>
        public class MagicInfo
        {
            public string Name { get; internal set; }
            public DamageMagic DamageMagic { get; internal set; }
            public MagicType MagicType { get; internal set; }
            public string Description { get; internal set; }
            /// <summary>
            /// Info sets these values per spell. Within this class, only ConditionLevel and Price
            /// are read, by magicByKeyUpdate; RequirementMana, Rollback and Step are not used here.
            /// </summary>
            public  int RequirementMana { get; internal set; }
            /// <summary>
            /// Purchase is allowed from level ConditionLevel - 1 upward; see magicByKeyUpdate.
            /// </summary>
            public  int ConditionLevel { get; internal set; } // В какой уровень он появится
            public  int Price { get; internal set; } // Какая цена
            public  int Rollback { get; internal set; } // Кулдаун
            public  int Step { get; internal set; } // Действия 
        }

        /// <summary>
        /// Each call builds a new MagicInfo with its own empty effect map, so a caller can change
        /// the result without affecting other calls. Step defaults to 1 and is raised only for
        /// effects that last several turns. For None no case matches, which leaves Name and
        /// Description null and every number 0.
        /// </summary>
        public static MagicInfo Info(MagicType magicType)
        {
            MagicInfo magicInfo = new MagicInfo();
            magicInfo.DamageMagic = new DamageMagic();
            // The map must exist before any case writes into it by index or calls
            // InitMagicInfoType, both of which assume it is not null.
            magicInfo.DamageMagic.magicInfoTypeAndDamageProc = new Dictionary<DamageMagic.MagicInfoType, int>();
            magicInfo.MagicType = magicType;
            magicInfo.Step = 1; // Во всех скиллах может быть 1
            switch (magicType)
            {
                case MagicType.Fireball:
                    magicInfo.Name = "Огненный шар";
                    magicInfo.Description = "Запускает огненный шар во врага и сносит ему урон в размере 500% вашего урона";
                    magicInfo.RequirementMana = 20;
                    magicInfo.ConditionLevel = 3;
                    magicInfo.Price = 10;
                    magicInfo.Rollback = 3;
                    // What an effect value means depends on its key. Here AttackProc 500 matches a
                    // description of 500% of the player's attack, while Freezing below holds a
                    // count of turns.
                    magicInfo.DamageMagic.magicInfoTypeAndDamageProc[DamageMagic.MagicInfoType.AttackProc] = 500;

                    break;
                case MagicType.AbsoluteZero:
                    magicInfo.Name = "Абсолютный ноль";
                    magicInfo.Description = "Замораживает монстра на 3 хода";
                    magicInfo.RequirementMana = 15; 
                    magicInfo.ConditionLevel = 2; 
                    magicInfo.Price = 8; 
                    magicInfo.Rollback = 8;
                    magicInfo.DamageMagic.magicInfoTypeAndDamageProc[DamageMagic.MagicInfoType.Freezing] = 3;
                    break;
                case MagicType.Health1:
                    magicInfo.Name = "Жизненный путь";
                    magicInfo.Description = "Исцеляет здоровье на 10 пунктов";
                    magicInfo.RequirementMana = 15; 
                    magicInfo.ConditionLevel = 3; 
                    magicInfo.Price = 15; 
                    magicInfo.Rollback = 8;
                    magicInfo.DamageMagic.magicInfoTypeAndDamageProc[DamageMagic.MagicInfoType.Health] = 10;

                    break;
                case MagicType.DefenceIron:
                    magicInfo.Name = "Железный щит";
                    magicInfo.Description = "Повышает шанс уклонится на 20% на 3 хода";
                    // Step holds the effect's duration in turns, here 3 as the description states.
                    // Cases without this line keep the default 1.
                    magicInfo.Step = 3;
                    magicInfo.RequirementMana = 12; 
                    magicInfo.ConditionLevel = 3; 
                    magicInfo.Price = 13; 
                    magicInfo.Rollback = 10;
                    magicInfo.DamageMagic.magicInfoTypeAndDamageProc[DamageMagic.MagicInfoType.DefenseUpdate] = 20;
                    break;

                case MagicType.LoversSun:
                    magicInfo.Name = "Цветок солнца";
                    magicInfo.Description = "Влюбляет в себя монстра, понижая его боевой потенциал. Увеличивается коеф. усиления на 5% на 2 хода";
                    magicInfo.Step = 2;
                    magicInfo.RequirementMana = 20; 
                    magicInfo.ConditionLevel = 3; 
                    magicInfo.Price = 26; 
                    magicInfo.Rollback = 6;
                    magicInfo.DamageMagic.magicInfoTypeAndDamageProc[DamageMagic.MagicInfoType.KoefUp] = 5;
                    break;
                case MagicType.Lighthing:
                    magicInfo.Name = "Удар молнией";
                    magicInfo.Description ="Наносит монстру урон в размере 20 пунктов здоровья, повреждая его защиту. Монстр становится менее защищенным на 10% на 2 ходов";
                    magicInfo.Step = 2;
                    magicInfo.RequirementMana = 25; 
                    magicInfo.ConditionLevel = 7; 
                    magicInfo.Price = 56; 
                    magicInfo.Rollback = 6;
                    // InitMagicInfoType copies several entries at once into the map created above,
                    // with the same result as assigning each key by index.
                    magicInfo.DamageMagic.InitMagicInfoType(new Dictionary<DamageMagic.MagicInfoType, int>
                    {
                        { DamageMagic.MagicInfoType.Attack, 20}, 
                        { DamageMagic.MagicInfoType.DefenseUpdate, 10}
                    });
                    break;
                case MagicType.FallingMeteor:
                    magicInfo.Name = "Падающие метеориты";
                    magicInfo.Description = "Падает метеор на врага, замораживая монстра на 5 ходов";
                    magicInfo.RequirementMana = 20; 
                    magicInfo.ConditionLevel = 7; 
                    magicInfo.Price = 60;
                    magicInfo.Rollback = 8;
                    magicInfo.DamageMagic.magicInfoTypeAndDamageProc[DamageMagic.MagicInfoType.Freezing] = 5;
                    break;
                case MagicType.Health2:
                    magicInfo.Name = "Лечебный всплеск";
                    magicInfo.Description = "Исцеляет здоровье на 30 пунктов";
                    magicInfo.RequirementMana = 30; 
                    magicInfo.ConditionLevel = 7; 
                    magicInfo.Price = 80; 
                    magicInfo.Rollback = 2;
                    magicInfo.DamageMagic.magicInfoTypeAndDamageProc[DamageMagic.MagicInfoType.Health] = 30;
                    break;
                case MagicType.CounterAttack:
                    magicInfo.Name = "Контр удар";
                    magicInfo.Description = "Увеличивается коеф. усиления защиты на 10% на 3 хода";
                    magicInfo.Step = 3;
                    magicInfo.RequirementMana = 25; 
                    magicInfo.ConditionLevel = 8; 
                    magicInfo.Price = 43; 
                    magicInfo.Rollback = 3;
                    magicInfo.DamageMagic.InitMagicInfoType(new Dictionary<DamageMagic.MagicInfoType, int> { { DamageMagic.MagicInfoType.KoefUpDefence, 10}});
                    break;
                case MagicType.LoversUniverse:
                    magicInfo.Name = "Цветок вселенной";
                    magicInfo.Description = "Увеличивается коеф. усиления на 7% на 5 хода";
                    magicInfo.Step = 5;
                    magicInfo.RequirementMana = 15; 
                    magicInfo.ConditionLevel = 7; 
                    magicInfo.Price = 45; 
                    magicInfo.Rollback = 5;
                    magicInfo.DamageMagic.InitMagicInfoType(new Dictionary<DamageMagic.MagicInfoType, int> { { DamageMagic.MagicInfoType.KoefUp, 5} });
                    break;
                case MagicType.SwordAsura:
                    magicInfo.Name = "Удар асуры";
                    magicInfo.Description = "Повышает вашу атаку на 300% и защиту на 30% в течение 5 ходов ";
                    magicInfo.Step = 5;
                    magicInfo.RequirementMana = 35; 
                    magicInfo.ConditionLevel = 15; 
                    magicInfo.Price = 195; 
                    magicInfo.Rollback = 20;
                    magicInfo.DamageMagic.InitMagicInfoType(new Dictionary<DamageMagic.MagicInfoType, int>
                    {
                        { DamageMagic.MagicInfoType.AttackUpdate, 300},
                        { DamageMagic.MagicInfoType.DefenseUpdate, 30}
                    });
                    break;
                case MagicType.IceDeath:
                    magicInfo.Name = "Ледяная смерть";
                    magicInfo.Description = "Запустив стрелу смерти, враг замерзает на 5 ходов и полностью теряет свою защиту";
                    magicInfo.Step = 5;
                    magicInfo.RequirementMana = 20; 
                    magicInfo.ConditionLevel = 15; 
                    magicInfo.Price = 130; 
                    magicInfo.Rollback = 9;
                    // DefenseUpdateEnemyResult is stored with 0, so a consumer has to test for the
                    // key's presence rather than for a nonzero value.
                    magicInfo.DamageMagic.InitMagicInfoType(new Dictionary<DamageMagic.MagicInfoType, int>
                    {
                        { DamageMagic.MagicInfoType.Freezing, 5},
                        { DamageMagic.MagicInfoType.DefenseUpdateEnemyResult, 0}
                    });
                    break;
                case MagicType.Health3:
                    magicInfo.Name = "Коктейль счастья";
                    magicInfo.Description = "Исцеляет здоровье на 100%";
                    magicInfo.RequirementMana = 30; 
                    magicInfo.ConditionLevel = 17; 
                    magicInfo.Price = 194; 
                    magicInfo.Rollback = 12;
                    magicInfo.DamageMagic.magicInfoTypeAndDamageProc[DamageMagic.MagicInfoType.HealthProc] = 100;
                    break;
                case MagicType.Fearlessness:
                    magicInfo.Name = "Бесстрашие";
                    magicInfo.Description = "Повышает шанс уклонится на 30% на 6 хода";
                    magicInfo.Step = 6;
                    magicInfo.RequirementMana = 35; 
                    magicInfo.ConditionLevel = 18; 
                    magicInfo.Price = 260; 
                    magicInfo.Rollback = 16;
                    magicInfo.DamageMagic.InitMagicInfoType(new Dictionary<DamageMagic.MagicInfoType, int> { { DamageMagic.MagicInfoType.DefenseUpdate, 30} });
                    break;

                case MagicType.ThePoisonedSword:
                    magicInfo.Name = "Отравленный клинок";
                    magicInfo.Description = "Каждый ход наносит урон по монстру в размере 150 % от урона героя в течение 10 ходов";
                    magicInfo.Step = 10; 
                    magicInfo.RequirementMana = 25; 
                    magicInfo.ConditionLevel = 20; 
                    magicInfo.Price = 340; 
                    magicInfo.Rollback = 15;
                    magicInfo.DamageMagic.magicInfoTypeAndDamageProc[DamageMagic.MagicInfoType.AttackProc] = 150;

                    break;
                case MagicType.DivineLight:
                    magicInfo.Name = "Божественный свет";
                    magicInfo.Description = "Увеличивает максимальное здоровье на 30% и полностью восстанавливает здоровье";
                    magicInfo.RequirementMana = 30; 
                    magicInfo.ConditionLevel = 25; 
                    magicInfo.Price = 400; 
                    magicInfo.Rollback = 6;
                    magicInfo.DamageMagic.InitMagicInfoType(new Dictionary<DamageMagic.MagicInfoType, int> { { DamageMagic.MagicInfoType.HealthMaxProc, 30} });
                    break;
                case MagicType.DivineProtection:
                    magicInfo.Name = "Божественный щит";
                    magicInfo.Description = "Повышает максимальный шанс уклонения на 30% на 10 ходов";
                    magicInfo.Step = 10; 
                    magicInfo.RequirementMana = 18; 
                    magicInfo.ConditionLevel = 24; 
                    magicInfo.Price = 430; 
                    magicInfo.Rollback = 20;
                    magicInfo.DamageMagic.InitMagicInfoType(new Dictionary<DamageMagic.MagicInfoType, int> { { DamageMagic.MagicInfoType.DefenseMaxUpdate, 30 } });
                    break;
                // RockSollo, DiscoDance and MoneyIsInfinite set only Name and Description.
                // RequirementMana, ConditionLevel, Price and Rollback stay 0 and the effect map
                // stays empty. Traced through magicByKeyUpdate, the level test becomes Level < -1
                // and the money test becomes Money >= 0, so once the prerequisite is owned the
                // purchase costs nothing whenever Money is not negative.
                case MagicType.RockSollo:
                    magicInfo.Name = "Солло драйв";
                    magicInfo.Description = "Неизвестно";
                    break;
                case MagicType.Uraganlda:
                    magicInfo.Name = "Ураган льда";
                    magicInfo.Description = "Ледяная стрела приблизившись к теплому монстру создает сильнейший ураган, который сносит своего соперника за 100 метров."+
                        "Применив это заклинания вы сразу выйдете из боя, а монстр окажется очень далеко от вас. Не применяется на босов.";
                    magicInfo.RequirementMana = 50; 
                    magicInfo.ConditionLevel = 25; 
                    magicInfo.Price = 300; 
                    magicInfo.Rollback = 0;
                    // Leave is stored with 0, so it too takes effect through the key being
                    // present, not through its value.
                    magicInfo.DamageMagic.InitMagicInfoType(new Dictionary<DamageMagic.MagicInfoType, int> { { DamageMagic.MagicInfoType.Leave, 0 } });
                    break;
                case MagicType.CriticaShot:
                    magicInfo.Name = "Критичесуий выстрел";
                    magicInfo.Description = "Каждый выстрел наносит монстру критический урон в голову, равный 1000% от атаки ";
                    magicInfo.RequirementMana = 50; 
                    magicInfo.ConditionLevel = 30; 
                    magicInfo.Price = 500; 
                    magicInfo.Rollback = 1;
                    magicInfo.DamageMagic.magicInfoTypeAndDamageProc[DamageMagic.MagicInfoType.AttackProc] = 1000;
                    break;
                case MagicType.IceSharpening:
                    magicInfo.Name = "Ледяная заточка";
                    magicInfo.Description = "Что может быть страшнее, если клинок затупился в бою? Заточи его сейчас! Прибавляет к атака 50 % урона," +
                        " а также при каждой атаке, убирает навсегда 1% защиты монстра в течение 10 ходов.";
                    magicInfo.Step = 10; 
                    magicInfo.RequirementMana = 50; 
                    magicInfo.ConditionLevel = 25; 
                    magicInfo.Price = 450; 
                    magicInfo.Rollback = 0;
                    magicInfo.DamageMagic.InitMagicInfoType(new Dictionary<DamageMagic.MagicInfoType, int> { { DamageMagic.MagicInfoType.AttackUpdate, 50},
                        { DamageMagic.MagicInfoType.DefenseUpdateEnemy, 1} });
                    break;
                case MagicType.FullRecovery:
                    magicInfo.Name = "Бессмертные похороны";
                    magicInfo.Description = "Увеличивает максимальное здоровье на 100% и полностью восстанавливает здоровье. Также понижает здоровье монстра на 20%.";
                    magicInfo.RequirementMana = 30; 
                    magicInfo.ConditionLevel = 27; 
                    magicInfo.Price = 600; 
                    magicInfo.Rollback = 12;
                    magicInfo.DamageMagic.InitMagicInfoType(new Dictionary<DamageMagic.MagicInfoType, int> { 
                        { DamageMagic.MagicInfoType.HealthMaxProc, 100},
                        { DamageMagic.MagicInfoType.HealthMonsterDeffProc, 20}
                    });
                    break;
                case MagicType.Impenetrable:
                    magicInfo.Name = "Непроницаемый";
                    magicInfo.Description = "Вы перестали чувствовать боль. Полностью блокируется урон в течение 10 ходов";
                    magicInfo.Step = 10;
                    magicInfo.RequirementMana = 40; 
                    magicInfo.ConditionLevel = 27; 
                    magicInfo.Price = 536; 
                    magicInfo.Rollback = 25;
                    // DefenseBlockDamage is stored with 0, so only the key's presence carries the
                    // effect.
                    magicInfo.DamageMagic.InitMagicInfoType(new Dictionary<DamageMagic.MagicInfoType, int> { { DamageMagic.MagicInfoType.DefenseBlockDamage, 0 } });
                    break;
                case MagicType.DiscoDance:
                    magicInfo.Name = "Дискотека века";
                    magicInfo.Description = "Неизвестно";
                    break;
                case MagicType.MoneyIsInfinite:
                    magicInfo.Name = "Деньги Деньги";
                    magicInfo.Description = "Неизвестно";
                    break;
            }

            return magicInfo;
        }

        /// <summary>
        /// Wraps the effect map of one spell. The map must be assigned before InitMagicInfoType is
        /// called, as Info does.
        /// </summary>
        public class DamageMagic
        {
            public Dictionary<MagicInfoType, int> magicInfoTypeAndDamageProc { get; set; }

            /// <summary>
            /// Overwrites keys that already exist and adds new ones. Keys already in the map but
            /// absent from the argument are kept.
            /// </summary>
            internal void InitMagicInfoType(Dictionary<MagicInfoType, int> magicInfoTypeInit)
            {
                foreach (var magicInfoType in magicInfoTypeInit.Keys)
                {
                    magicInfoTypeAndDamageProc[magicInfoType] = magicInfoTypeInit[magicInfoType];
                }
            }

            /// <summary>
            /// Effect kinds used as keys in the map. Their member names also form the Resources
            /// path in GetSprite and are matched back by texture name in GetMagicInfoType.
            /// </summary>
            public enum MagicInfoType
            {
                None,
                Attack,
                AttackProc, 
                AttackUpdate,
                Freezing, 
                DefenseUpdate,
                DefenseMaxUpdate,
                DefenseUpdateEnemy,
                DefenseUpdateEnemyResult,
                DefenseBlockDamage,
                Health,
                HealthProc,
                HealthMaxProc,
                HealthMonsterDeffProc,
                KoefUp,
                KoefUpDefence,
                Leave
            }

            /// <summary>
            /// Only six kinds have text. Every other kind, including Health, KoefUp and Leave,
            /// falls through to the default placeholder string.
            /// </summary>
            public static string GetDescriptionMagicInfoType(MagicInfoType magicInfoType)
            {
                switch (magicInfoType)
                {
                    case MagicInfoType.Freezing:
                        return "Эффект замораживание цели на определенный период времени.\nМонстр не может двигаться и атаковать вас.";
                    case MagicInfoType.AttackProc:
                        return "Атака игрока в несколько раз.\nМгновенное действие.";
                    case MagicInfoType.Attack:
                        return "Атака игрока на несколько пунктов.\nМгновенное действие.";
                    case MagicInfoType.AttackUpdate:
                        return "Эффект накладывание на персонажа дополнительный урон в несколько раз.\nНа определенный период времени.";
                    case MagicInfoType.DefenseUpdate:
                        return "Эффект накладывание на персонажа дополнительную защиту в несколько раз.\nНа определенный период времени.";
                    case MagicInfoType.DefenseUpdateEnemy:
                        return "Эффект накладывание на монстра снижение защиты в несколько раз.\nНа определенный период времени.";
                    default: return "Настройте описание!!!";
                }
            }

            [CanBeNull]
            public static Sprite GetSprite(MagicInfoType magicInfoType)
            {
                // Loads from a Resources subpath named after the enum member, e.g.
                // DamageMagic/Freezing. Unity's Resources.Load returns null when no sprite exists
                // there.
                return Resources.Load<Sprite>($"DamageMagic/{magicInfoType}");
            }

            public static MagicInfoType GetMagicInfoType(Sprite sprite)
            {
                // Maps back by the sprite's texture name, so this works only when the texture
                // carries the enum member's name. Five kinds are recognised, while Attack and all
                // others return None. A null sprite throws when its texture is read.
                switch (sprite.texture.name)
                {
                    case "Freezing":
                        return MagicInfoType.Freezing;
                    case "AttackProc":
                        return MagicInfoType.AttackProc;
                    case "AttackUpdate":
                        return MagicInfoType.AttackUpdate;
                    case "DefenseUpdate":
                        return MagicInfoType.DefenseUpdate;
                    case "DefenseUpdateEnemy":
                        return MagicInfoType.DefenseUpdateEnemy;
                    default:
                        return MagicInfoType.None;
                }
            }
        }
        public static bool isMagicBy(MagicType magicType)
        {
            // A missing key and a stored false both read as not bought.
            if (!byMagicType.ContainsKey(magicType)) return false;
                return byMagicType[magicType];//true - куплена
        }
        public static (bool by, string mesage) magicByKeyUpdate(MagicType magicType)
        {
            // Checks run in a fixed order and the first failing one returns: already owned,
            // prerequisites, level, then money. An owned spell returns true without charging
            // again. Only the money step writes to the map, storing true on success and false
            // otherwise, so a failed attempt still adds a key. Example: with Money 50, Level 6 and
            // Fireball owned, buying Lighthing at Price 56 returns false, leaves Money at 50 and
            // records Lighthing as false.
            if(isMagicBy(magicType))
            {
                return (true,"Магия уже куплена!");
            }
            MagicInfo magicInfo = Info(magicType);
            // GetMagicRequirement lists at most one prerequisite per spell, but this loop would
            // demand every entry if more were listed.
            foreach (MagicType type in GetMagicRequirement(magicType))
            {
                if (!isMagicBy(type))
                {
                     return (false, "Разблокируйте, предыдущую магию!");
                }
            }
            // Allows buying one level early. Fireball (ConditionLevel 3) can be bought at level 2
            // but not at level 1.
            if(PlayerCharacter.Level < magicInfo.ConditionLevel - 1)
            {
                return (false, "Недостаточный уровень!");
            }

            // Equal money is enough. Money 10 buys Fireball at Price 10 and leaves 0.
            bool magicIsBuy = PlayerCharacter.Money >= magicInfo.Price;
            string error = "Недостаточно средств";
            if (magicIsBuy)
            {
                PlayerCharacter.Money -= magicInfo.Price;
                error = "Покупка, произошла успешно";
            }
            byMagicType[magicType] = magicIsBuy;
            return (magicIsBuy, error);
        }
        public static string SlotUse(MagicType magicType)
        {
            // Works as a toggle: a spell already in any slot is removed instead of placed.
            // Otherwise it fills the first free slot in the order 1, 2, 3, and None is never
            // placed. Passing None while any slot is free takes the removal path, because
            // isMagicUse finds None in that slot. This method does not check whether the spell is
            // owned.
            if (isMagicUse(magicType))
            {
                return SlotNotUse(magicType);
            }
            if (slot1 == MagicType.None && magicType != MagicType.None)
            {
                slot1 = magicType;
                return "Первый слот занят!";
            }
            if (slot2 == MagicType.None && magicType != MagicType.None)
            {
                slot2 = magicType;
                return "Второй слот занят!";
            }
            if (slot3 == MagicType.None && magicType != MagicType.None)
            {
                slot3 = magicType;
                return "Третий слот занят!";
            }
            return "Нет свободного слота";
        }
        public static string SlotNotUse(MagicType magicType)
        {
            // Clears every slot that holds the spell, so duplicates are removed together. It
            // returns the same message whether or not anything matched.
            if(slot1 == magicType)
            {
                slot1 = MagicType.None;
            }
            if (slot2 == magicType)
            {
                slot2 = MagicType.None;
            }
            if (slot3 == magicType)
            {
                slot3 = MagicType.None;
            }
            return "Предмет снят";
        }
        public static bool isMagicUse(MagicType magicType)
        {
            // For None this is true whenever any slot is free.
            return slot1 == magicType || slot2 == magicType || slot3 == magicType;
        }
        public static (Color, int number) isSlotOccupied(MagicType magicType)
        {

            // Slots are checked in order, and an equipped spell gets the occupied colour with its
            // slot number, 1 to 3. A spell that is bought but not equipped also gets the occupied
            // colour, but with -1. Anything else gets the free colour with -1. For None, the first
            // empty slot is reported as its slot.
            if (slot1 == magicType)
            {
                return (Color_UI.ColorMagicSlotIsOccupied,1);
            }
            if (slot2 == magicType)
            {
                return (Color_UI.ColorMagicSlotIsOccupied, 2);
            }
            if (slot3 == magicType)
            {
                return (Color_UI.ColorMagicSlotIsOccupied, 3);
            }
            if (isMagicBy(magicType))
            {
                // Writes the spell name to the Unity log on every query for a spell that is bought
                // but not equipped.
                Debug.Log($"{magicType}");
                return (Color_UI.ColorMagicSlotIsOccupied, -1);
            }
            return (Color_UI.ColorMagicSlotIsNotOccupied, -1);
        }
        public static List<MagicType> GetMagicRequirement(MagicType magicType)
        {
            // Returns a new list on each call. The first spell of each chain, and None, get an
            // empty list and so need no prerequisite. Example: Health3 yields [Health2], so buying
            // Health3 needs Health2 already stored as true.
            List<MagicType> magicTypeList = new List<MagicType>();
            switch (magicType)
            {
                case MagicType.Lighthing:
                    magicTypeList.Add(MagicType.Fireball);
                    break;
                case MagicType.SwordAsura:
                    magicTypeList.Add(MagicType.Lighthing);
                    break;
                case MagicType.ThePoisonedSword:
                    magicTypeList.Add(MagicType.SwordAsura);
                    break;
                case MagicType.CriticaShot:
                    magicTypeList.Add(MagicType.ThePoisonedSword);
                    break;
                case MagicType.FallingMeteor:
                    magicTypeList.Add(MagicType.AbsoluteZero);
                    break;
                case MagicType.IceDeath:
                    magicTypeList.Add(MagicType.FallingMeteor);
                    break;
                case MagicType.Uraganlda:
                    magicTypeList.Add(MagicType.IceDeath);
                    break;
                case MagicType.IceSharpening:
                    magicTypeList.Add(MagicType.Uraganlda);
                    break;
                case MagicType.Health2:
                    magicTypeList.Add(MagicType.Health1);
                    break;
                case MagicType.Health3:
                    magicTypeList.Add(MagicType.Health2);
                    break;
                case MagicType.DivineLight:
                    magicTypeList.Add(MagicType.Health3);
                    break;
                case MagicType.FullRecovery:
                    magicTypeList.Add(MagicType.DivineLight);
                    break;
                case MagicType.CounterAttack:
                    magicTypeList.Add(MagicType.DefenceIron);
                    break;
                case MagicType.Fearlessness:
                    magicTypeList.Add(MagicType.CounterAttack);
                    break;
                case MagicType.DivineProtection:
                    magicTypeList.Add(MagicType.Fearlessness);
                    break;
                case MagicType.Impenetrable:
                    magicTypeList.Add(MagicType.DivineProtection);
                    break;
                case MagicType.LoversUniverse:
                    magicTypeList.Add(MagicType.LoversSun);
                    break;
                case MagicType.DiscoDance:
                    magicTypeList.Add(MagicType.LoversUniverse);
                    break;
                case MagicType.RockSollo:
                    magicTypeList.Add(MagicType.DiscoDance);
                    break;
                case MagicType.MoneyIsInfinite:
                    magicTypeList.Add(MagicType.RockSollo);
                    break;
                default:
                    break;
            }
            return magicTypeList;
        }
    }
}
