/*
 * Contract for objects that take hits: settable health, damage with optional knockback, and
 * removal.
 */
using UnityEngine;

namespace Assets.Characters.Enemy
{
    // Интерфейс для получения урона
    public interface IDamageble
    {
        float Health { get; set; }
        void OnHit(float damage, Vector2 knockback);
        void OnHit(float damage);

        void RemoveObject();
    }
}
