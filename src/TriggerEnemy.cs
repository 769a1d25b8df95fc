/*
 * Starts and flees monster encounters. Touching a collider tagged as an enemy whose name appears
 * in the shared enemy list pauses time, passes the Enemies component and its object to the first
 * battle asset in the static enemyButtles, fills the arena panel with the monster's stats and
 * shows it. DataHolder.AttackMonster later reads the same enemyButtles entry. RunPlayer either
 * fails and disables fleeing, or pushes the player back, costs health, clears the battle enemy and
 * resumes time.
 */
using Assets.RandomHelp;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class TriggerEnemy : MonoBehaviour
{
    [Header("Canvas: Объект представления информации о битве")]
    [SerializeField]
    private Canvas ButtleArena;

    [Header("Image: Изображение монстра")] [SerializeField]
    private Image image;

    [Header("Текст: Атака монстра")] [SerializeField]
    private TextMeshProUGUI txtAttack;

    [Header("Текст: Защита монстра")] [SerializeField]
    private TextMeshProUGUI txtDefense;

    [Header("Текст: Жизни монстра")] [SerializeField]
    private TextMeshProUGUI txtHealth;

    [Header("Текст: Скорость монстра")] [SerializeField]
    private TextMeshProUGUI txtSpeed;

    [Header("Текст: Интеллект монстра")] [SerializeField]
    private TextMeshProUGUI txtIntellect;

    [Header("Текст: Удача монстра")] [SerializeField]
    private TextMeshProUGUI txtLucky;

    [Header("Текст: Имя монстра")] [SerializeField]
    private TextMeshProUGUI txtName;

    private Enemies enemy;

    private EnemyInfo[] enemiesAll;
    public static EnemyButtle[] enemyButtles;

    [SerializeField] private PlayerController playerController;
    [SerializeField] private Button RunButton;


    private void OnTriggerEnter2D(Collider2D col)
    {
        // Only the part before the first bar is checked, so both "Enemy" and "Enemy|Slime" pass.
        if (col.tag.Split('|')[0] != "Enemy") return;

        RunButton.interactable = true;
        enemiesAll = Resources.LoadAll<EnemyInfo>("Enemies/Enemies_all");
        enemyButtles = Resources.LoadAll<EnemyButtle>("Enemies/Buttle/EnemyButtle");

        foreach (var e in enemiesAll)
        foreach (var gameObjectEnemy in e.Enemies)
        {
            // Lookup is by object name; the first match ends the method through the return below.
            if (gameObjectEnemy.name != col.name) continue;

            Time.timeScale = 0;

            enemy = col.GetComponent<Enemies>();
            var spriteImage = col.GetComponent<SpriteRenderer>().sprite;

            enemyButtles[0].SetEnemies(enemy, col.gameObject);

            image.sprite = spriteImage;
            txtName.text = enemy.Name;
            txtAttack.text = enemy.Attack.ToString();
            txtDefense.text = enemy.Defense.ToString();
            txtHealth.text = enemy.Health.ToString();
            txtSpeed.text = enemy.Speed.ToString();
            txtIntellect.text = enemy.Intellect.ToString();
            txtLucky.text = enemy.Lucky.ToString();

            ButtleArena.gameObject.SetActive(true);
            return;
        }
    }

    public void RunPlayer()
    {
        Random random = new Random();
        // Escape fails only when the player is under three times the monster's speed and the roll
        // beats the luck margin. With player luck 10 and monster luck 2 the margin is 4, so rolls
        // 5 to 99 fail.
        if (PlayerCharacter.Speed < enemy.Speed * 3 &&
            random.Next(0, 100) > (PlayerCharacter.Lucky - enemy.Lucky * 3))
        {
            // Fleeing stays disabled for this encounter; the next enemy trigger enables it again.
            RunButton.interactable = false;
            Debug.Log("Побег не удался");
            return;
        }

        Debug.Log("Вы успешно сбежали! Но потеряли 5% hp");
        var player = GameObject.FindGameObjectWithTag("Player");
        int positionAnimation = playerController.GetPositionAnimation();
        var offsetVector = new Vector3(0, 0, 0);
        var x = 0.3f;
        var y = 0.3f;
        // Direction 0 uses the sprite flip for x, 1 and 2 set y; any other value leaves no push.
        // The offset is then subtracted, so direction 1 moves the player 0.3 down.
        switch (positionAnimation)
        {
            case 0:
                var isFlipPlayer = player.GetComponent<SpriteRenderer>().flipX;
                offsetVector.x = isFlipPlayer ? -x : x;
                break;

            case 1:
                offsetVector.y = y;
                break;
            case 2:
                offsetVector.y = -y;
                break;
        }

        player.transform.position -= offsetVector;
        // Costs 5% of maximum health, e.g. 5 of 100, with no lower limit applied here.
        PlayerCharacter.Health -= (PlayerCharacter.HealthMax * 0.05f);
        enemyButtles[0].RemoveEnemies();
        ButtleArena.gameObject.SetActive(false);
        Time.timeScale = 1;
    }
}
