using System;
using UnityEngine;

/// <summary>
/// Follows a Level one experience point per tick, so the bar fills gradually, and raises its own
/// events.
/// </summary>
public class LevelAnimation
{
    //события
    public event EventHandler OnExperienceChanged;
    public event EventHandler OnLevelChanged;

    //реализация класса
    private Level levelSystem;
    //анимация
    private bool isAnimating;
    //таймер
    private float updateTimer;
    //переобразование таймера
    private float updateTimerMax;
    //уровень
    private int level;
    //опыт
    private int exp;

    //класс передачи
    public LevelAnimation(Level levelSystem)
    {
        //установить анимацию
        SetLevelSystem(levelSystem);
        //время
        updateTimerMax = 0.016f;
        // Update is driven by FunctionUpdater rather than by a MonoBehaviour.
        FunctionUpdater.Create(() =>
        {
            Update();
        });
    }
    //установить анимацию
    public void SetLevelSystem(Level levelSystem)
    {
        //получить анимацию уровня
        this.levelSystem = levelSystem;
        //получить уровень
        level = levelSystem.GetLevel();
        //получить опыт
        exp = levelSystem.GetExp();
        //запустить событие
        levelSystem.OnExperienceChanged += LevelSystem_OnExperienceChanged;
        // Subscribes without unsubscribing any earlier Level, so calling this again with another
        // Level keeps listening to both.
        levelSystem.OnLevelChanged += LevelSystem_OnLevelChanged;

    }
    //уровень изменился
    private void LevelSystem_OnLevelChanged(object sender, EventArgs e)
    {
        //вкл. анимацию
        isAnimating = true;
    }
    //опыт изменился
    private void LevelSystem_OnExperienceChanged(object sender, EventArgs e)
    {
        //вкл. анимацию
        isAnimating = true;
    }
    private void Update()
    {
        //проверка
        if (isAnimating)
        {
            updateTimer += Time.deltaTime;
            // Catches up when a frame is long: each 0.016 s slice adds one point. Example: a 0.05
            // s frame gives 3 steps and leaves 0.002 s over.
            while (updateTimer > updateTimerMax)
            {
                updateTimer -= updateTimerMax;
                UpdateAddExp();
            }
        }
    }
    //обновление
    private void UpdateAddExp()
    {
        //проверка на уровень
        if(level < levelSystem.GetLevel())
        {
            AddExperience();
        }
        else
        {
            if(exp < levelSystem.GetExp())
            {
                AddExperience();
            }
            else
            {
                // Stops once both the shown level and the shown experience match the real ones.
                isAnimating = false;
            }
        }
    }

    //добавление опыта
    private void AddExperience()
    {
        //прибавление опыта
        exp++;
        //проверка
        if (exp >= levelSystem.GetExpToNextLevel(level))
        {
            //увеличить уровень
            level++;
            //обнуление опыта
            exp = 0;
            //запуск события
            OnLevelChanged?.Invoke(this, EventArgs.Empty);
        }
        //запуск события
        OnExperienceChanged?.Invoke(this, EventArgs.Empty);
    }
    //получить уровень
    public int GetLevel()
    {
        return level;
    }
    //анимация опыта
    public float GetExpNormalize()
    {
        //проверка
        if (levelSystem.IsMaxLevel(level))
        {
            return 1f;
        }
        else
        {
            //возвращение опыта
            return (float)exp / levelSystem.GetExpToNextLevel(level);
        }
    }
    //получить опыт
    public int GetExp()
    {
        return exp;
    }
}
