/*
 * Contract for monsters, with a single Dead method to implement.
 */
namespace Assets.Characters.Enemy.Slime
{
   public interface IFuncMonster
    {
        void Dead();
    }
}
