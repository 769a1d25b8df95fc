/*
 * Moves the player from raw axis input through Rigidbody2D casts, drives the animator, and reacts
 * to level-ups and skill unlocks. Each FixedUpdate tries the full move, then each axis alone,
 * feeds the result into the animation parameters, and then advances any running level-up effect. A
 * level-up event from LevelAnimation starts a one-second material flash and sets Speed from the
 * speedUp table; when the flash ends, it grants talents and a skill point. Skill unlocks raise
 * HealthMax and refill Health.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float[] speedUp;
    //---------------------------------------------------------------------------------------------------------

    public Animator animator;
    private Vector2 direction;
    private Rigidbody2D rb;
    private SpriteRenderer spriteRenderer;
    public int PositionAnimation;
    public float AnimationSpeed;

    public float collisionOffset = 0.5f;
    public ContactFilter2D movementFilter;
    public List<RaycastHit2D> castCollisions = new List<RaycastHit2D>();

    public Material materialBase;
    public Material materialLevelUp;

    public float timeLevelUp;
    public float timeLevelUpMax;
    public bool isLevelUp;

    public LevelAnimation levelAnimation;
    Assets.Characters.Player.PlayerSkills skills;

    public SwordAttack swordAttack;
    //Получение переменных для PlayerClass
    public int GetPositionAnimation() 
    {
        return PositionAnimation;
    }

    void Start()
    {
        // Speed per level, indexed by LevelAnimation.GetLevel(): level 3 gives 1.07, and levels
        // from 8 up leave Speed unchanged.
        speedUp = new float[] { 1, 1.02f, 1.05f, 1.07f, 1.12f, 1.25f, 1.29f, 1.35f };
        rb = GetComponent<Rigidbody2D>();
        rb.freezeRotation = true;
        spriteRenderer = GetComponent<SpriteRenderer>();
        timeLevelUp = 0;
        timeLevelUpMax = 1;

        // The PlayerSkills object is created here and handed out through GetPlayerSkills, so
        // unlocks made on it reach this handler.
        skills = new();
        skills.OnSkillUnlocked += Skills_OnSkillUnlocked;
    }

    private void Skills_OnSkillUnlocked(object sender, Assets.Characters.Player.PlayerSkills.OnSkillUnlockedEventArgs e)
    {
        switch (e.skillType)
        {
            case Assets.Characters.Player.PlayerSkills.SkillType.MaxHP_1:
                // Each unlock raises the maximum and refills health to it: with HealthMax 100,
                // MaxHP_1 leaves both at 150.
                PlayerCharacter.HealthMax += 50;
                PlayerCharacter.Health = PlayerCharacter.HealthMax;
                break;
            case Assets.Characters.Player.PlayerSkills.SkillType.MaxHP_2:
                PlayerCharacter.HealthMax += 100;
                PlayerCharacter.Health = PlayerCharacter.HealthMax;
                break;
        }
    }

    private void FixedUpdate()
    {
        direction.x = Input.GetAxisRaw("Horizontal");
        direction.y = Input.GetAxisRaw("Vertical");

        bool suc = TryMove(direction); // для Animation

        // If the diagonal move is blocked, the x component and then the y component are tried
        // alone, so the player slides along walls.
        if (!suc)
        {
            suc = TryMove(new Vector2(direction.x, 0));
        }
        if (!suc)
        {
            suc = TryMove(new Vector2(0, direction.y));
        }

        Animation(suc);

        if (isLevelUp)
        {
            Flash(materialLevelUp);
            if (levelAnimation.GetLevel() < speedUp.Length)
            {
                PlayerCharacter.Speed = speedUp[levelAnimation.GetLevel()];
            }
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so the flash lasts
            // timeLevelUpMax seconds of physics time.
            timeLevelUp += Time.deltaTime;
            if (timeLevelUp > timeLevelUpMax)
            {
                isLevelUp = false;
                Flash(materialBase);
                timeLevelUp = 0;

                // Rewards are given once, when the flash ends, not when the level event arrives.
                Assets.Characters.Player.PlayerTalants.CountTalant += 3;
                Assets.Characters.Player.PlayerSkills.SkillsCount += 1;
            }
        }
    }

    public Assets.Characters.Player.PlayerSkills GetPlayerSkills()
    {
        return skills;
    }

    private bool TryMove(Vector2 direction)
    {
        if (direction != Vector2.zero)
        {

            // в этом случае передвигается на новое место
            int count = rb.Cast(
                direction,
                movementFilter,
                castCollisions,
                PlayerCharacter.Speed * Time.fixedDeltaTime + collisionOffset
                );
            //direction - движение тела
            //movementFilter - исключения/условия для его движения
            //castCollisions - коллизия в будущем, где он сейчас находится. Он будет сравнивать её с текущим положением, и если они различаются, то это движение будет удалено из списка.
            //PlayerSpeed * Time.fixedDeltaTime + collisionOffset == lengthToCast(расстояние для передвижения) теперь учитывается Time.fixedDeltatime, чтобы предотвратить зависимость от частоты кадров, ограниченную проблему столкновений и проблемы, связанные с частотой кадров
            if (count == 0)
            {
                // The body moves only when the cast hit nothing. With Speed 1 and a 0.02 s step,
                // the cast checks 0.52 units ahead while the move is only 0.02, so the body stops
                // short of touching.
                rb.MovePosition(rb.position + direction.normalized * PlayerCharacter.Speed * Time.fixedDeltaTime);
                return true;
            }
            else
            {
                // если он врезается в объект, чтобы он не наслаиваются друг на друга
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    private void Animation(bool suc)
    {
        AnimationDirection();

        // For diagonal raw input both axes are ±1, so sqrMagnitude is 2 and the speed parameter
        // becomes (2 - 1) * Speed, the same as a straight move; the side pose, flipped by x,
        // overrides the up or down pose chosen above.
        if (direction.x != 0 && direction.y != 0)
        {
            PositionAnimation = 0;

            spriteRenderer.flipX = direction.x == -1;

            AnimationSpeed = (direction.sqrMagnitude - 1) * PlayerCharacter.Speed;
        }
        else
        {
            AnimationSpeed = direction.sqrMagnitude * PlayerCharacter.Speed;
        }

        animator.SetFloat("X", direction.x);
        animator.SetFloat("Y", direction.y);
        // A blocked move sends speed 0, so the walk animation stops even while keys are held.
        animator.SetFloat("Speed", suc ? AnimationSpeed : 0);
        animator.SetInteger("WaitМode", PositionAnimation);
    }

    
    private void AnimationDirection()
    {
        // Vertical input picks the up or low pose; with no vertical input, x picks the side pose
        // and flip, and zero input keeps the previous pose and flip.
        switch (direction.y)
        {
            case -1:
                PositionAnimation = 2; //Low
                break;
            case 1:
                PositionAnimation = 1; //Up
                break;
            default:
                // Нижний if - если область по ОСИ-X, то по умолчанию сторона 0
                switch (direction.x)
                {
                    case -1:
                        PositionAnimation = 0;
                        spriteRenderer.flipX = true;
                        break;
                    case 1:
                        PositionAnimation = 0;
                        spriteRenderer.flipX = false;
                        break;
                }
                break;
        }
    }

    public void SetLevelSystemAnimation(LevelAnimation levelAnimation)
    {
        this.levelAnimation = levelAnimation;
        levelAnimation.OnLevelChanged += LevelSystem_OnLevelChanged;
    }

    private void LevelSystem_OnLevelChanged(object sender, System.EventArgs e)
    {
        isLevelUp = true;
    }

    private void Flash(Material material)
    {
        spriteRenderer.material = material;
    }

    public void SwordAttack()
    {
        // Facing comes from the sprite flip set by the movement code.
        if (spriteRenderer.flipX)
        {
            swordAttack.AttackLeft();
        }
        else
        {
            swordAttack.AttackRight();
        }
    }
    public void EndSwordAttack()
    {
        swordAttack.StopAttack();
    }
}
