using System;

/// <summary>
/// Turns experience gains into levels, using the shared PlayerCharacter values.
/// </summary>
public class Level
{
    //передача опыта какому нужен опыт для кождого уровня
    private static readonly int[] expPerLevel = new[] { 50, 120, 200, 250 , 300, 350, 500, 600, 800, 1000 };

    //событие опыта изменилось
    public event EventHandler OnExperienceChanged;
    //событие если уровень изменился
    public event EventHandler OnLevelChanged;

    //добавить опыт
    public void AddExp()
    {
        //проверка: максимальный ли уровня?
        // At max level, experience is no longer added and no events fire.
        if (!IsMaxLevel())
        {
            //передача опыта
            PlayerCharacter.Exp += PlayerCharacter.IsExpUpgrade;
            // This loop can pass several levels in one gain. Example: level 0 with 40 exp gains
            // 90, giving 130. Subtracting 50 gives level 1 with 80, which is below the 120 needed,
            // so it stops there.
            while (!IsMaxLevel() && PlayerCharacter.Exp >= GetExpToNextLevel(PlayerCharacter.Level))
            {
                //вычет опыта для правильного подсчета
                PlayerCharacter.Exp -= GetExpToNextLevel(PlayerCharacter.Level);
                PlayerCharacter.Level++;
                //изменить уровня
                OnLevelChanged?.Invoke(this, EventArgs.Empty);
            }
            //изменить опыт
            OnExperienceChanged?.Invoke(this, EventArgs.Empty);
        }
    }
    //получить уровень
    public int GetLevel()
    {
        return PlayerCharacter.Level;
    }
    //получить опыт
    public int GetExp()
    {
        return PlayerCharacter.Exp;
    }
    //вернуть максимальный уровень
    public bool IsMaxLevel()
    {
        return IsMaxLevel(PlayerCharacter.Level);
    }
    
    public bool IsMaxLevel(int level)
    {
        // The max level is the last index of the table, 9 here, so entry 9 is never used as a
        // cost.
        return level == expPerLevel.Length - 1;
    }
    //вернуть опыт для нового уровня
    public int GetExpToNextLevel(int level)
    {
        if(level < expPerLevel.Length)
        {
            return expPerLevel[level];
        }
        else
        {
            //вернуть максимальное значения
            return 100;
        }
    }
    //если полоска опыта переполнена
    public float GetExpNormalize()
    {
        // At max level the bar is shown as full.
        if (IsMaxLevel())
        {
            return 1f;
        }
        else
        {
            return (float)PlayerCharacter.Exp / GetExpToNextLevel(PlayerCharacter.Level);
        }
    }
}
