/*
 * Forwards the attack start, attack end and PerehodNaEnemy calls to the assigned GameKeyboards
 * instance, with no logic of its own.
 */
using UnityEngine;

public class PlayerClass : MonoBehaviour
{
    [SerializeField] GameKeyboards gameKeyboards;

    public void AttackMonster()
    {
        gameKeyboards.IsAttackPlayerAnimationStart();
    }
    public void AttackMonsterEnd() 
    {
        gameKeyboards.IsAttackPlayerAnimationEnd();
    }

    public void PerehodNaEnemy()
    {
        gameKeyboards.PerehodPlayer();
    }
}
