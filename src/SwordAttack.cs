using Assets.Characters.Enemy;
using UnityEngine;

/// <summary>
/// The hero's sword: its trigger collider is on only during a swing, on the side the hero faces,
/// and what it touches that can take damage is hit and pushed away from the hero.
/// </summary>
public class SwordAttack : MonoBehaviour
{
    [SerializeField] private float damage = 3;
    [SerializeField] private float knockbackForce = 0.5f;
    public Collider2D swordCollider;
    //позиция меча справа от героя
    private Vector3 rightAttackOffset;

    void Start()
    {
        rightAttackOffset = transform.localPosition;
    }

    public void AttackRight()
    {
        swordCollider.enabled = true;
        transform.localPosition = rightAttackOffset;
    }

    public void AttackLeft()
    {
        swordCollider.enabled = true;
        transform.localPosition = new Vector3(-rightAttackOffset.x, rightAttackOffset.y, rightAttackOffset.z);
    }

    public void StopAttack()
    {
        swordCollider.enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        IDamageble damageble = other.GetComponent<IDamageble>();
        if (damageble == null) return;
        //отбросить от героя
        Vector2 direction = ((Vector2)other.transform.position - (Vector2)transform.parent.position).normalized;
        damageble.OnHit(damage, direction * knockbackForce);
    }
}
