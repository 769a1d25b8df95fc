/*
 * Shows the player's level, experience and experience bar, and runs a floating "+N exp" text.
 * ClickButtonExp stores the amount in PlayerCharacter and raises a flag; Update picks up the flag,
 * spawns the text, calls Level.AddExp and then moves and fades the text. SetLevelSystem must be
 * called before SetLevelAnimation, because SetLevelAnimation reads the Level at once for the
 * max-exp label and subscribes to the animation's change events.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;

public class LevelView : MonoBehaviour
{
    [SerializeField] public TextMeshProUGUI levelText;
    [SerializeField] public TextMeshProUGUI txtExp;
    [SerializeField] public TextMeshProUGUI txtExpMax;
    public Image expBarImg;
    [SerializeField] GameObject canvasTextExp;
    [SerializeField] TextMeshProUGUI objTextLvlExp;

    private Level levelSystem;
    private LevelAnimation levelAnimation;
    private bool isTextExp;
    public float timeToExp = 0.5f;
    public float speed = 50f;
    public Vector3 direction = new Vector3(0, 1, 0);
    private float timePause = 0.5f;
    TextMeshProUGUI textExp;
    private float timeElapsed;
    private float timeElapsedPause;
    /// <summary>
    /// Seeds the experience label from the static store; later updates come from the animation's
    /// experience event.
    /// </summary>
    void Start()
    {
        txtExp.text = PlayerCharacter.Exp.ToString();
    }

    void Update()
    {
        if (PlayerCharacter.GetExpAnimation())
        {
            PlayerCharacter.SetExpAnimation(false);
            // Clearing the flag first makes each request spawn exactly one text.
            textExp = Instantiate(objTextLvlExp, canvasTextExp.transform.position, Quaternion.identity, canvasTextExp.transform);
            textExp.text = string.Format("+ {0} exp", PlayerCharacter.IsExpUpgrade);
            levelSystem.AddExp();
            isTextExp = true;
        }
        if (isTextExp)
        {
            timeElapsedPause += Time.deltaTime;
            // The text holds still for timePause, then rises at speed units per second while its
            // alpha falls linearly: with timeToExp 0.5, alpha is 0.5 at 0.25 s, and past 0.5 s the
            // text is destroyed and both timers reset.
            if (timeElapsedPause > timePause)
            {
                timeElapsed += Time.deltaTime;
                RectTransform rectTransform = textExp.GetComponent<RectTransform>();
                rectTransform.localPosition += direction * speed * Time.deltaTime;
                textExp.color = new Color(textExp.color.r, textExp.color.g, textExp.color.b, (1 - timeElapsed / timeToExp));
                if (timeElapsed > timeToExp)
                {
                    timeElapsed = 0;
                    timeElapsedPause = 0;
                    Destroy(textExp.gameObject);
                    isTextExp = false;
                }
            }
        }
    }

    public void ClickButtonExp(int exp)
    {
        // Ignored while a text is still animating, so requests are not queued.
        if (isTextExp)
        {
            return;
        }
        PlayerCharacter.IsExpUpgrade = exp;
        PlayerCharacter.SetExpAnimation(true);
    }
    private void SetExpBarSize(float expNormalized)
    {
        expBarImg.fillAmount = expNormalized;
    }

    private void SetLevel(int level)
    {

        // Level is zero-based in storage: level 0 is shown as 1.
        levelText.text = (level + 1).ToString();

        txtExpMax.text = levelSystem.GetExpToNextLevel(level).ToString();
    }
    public void SetLevelSystem(Level levelSystem)
    {
        this.levelSystem = levelSystem;
    }
    public void SetLevelAnimation(LevelAnimation levelAnimation)
    {
        this.levelAnimation = levelAnimation;
        this.SetLevel(levelAnimation.GetLevel());
        this.SetExpBarSize(levelAnimation.GetExpNormalize());
        levelAnimation.OnExperienceChanged += LevelAnimation_OnExperienceChanged;
        levelAnimation.OnLevelChanged += LevelAnimation_OnLevelChanged;
    }

    private void LevelAnimation_OnLevelChanged(object sender, EventArgs e)
    {
        SetLevel(levelAnimation.GetLevel());
    }

    private void LevelAnimation_OnExperienceChanged(object sender, EventArgs e)
    {
        txtExp.text = levelAnimation.GetExp().ToString();
        SetExpBarSize(levelAnimation.GetExpNormalize());
    }
}
