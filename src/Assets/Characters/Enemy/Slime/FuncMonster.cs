/*
 * Removes the monster by destroying the GameObject holding this component.
 */
using UnityEngine;
namespace Assets.Characters.Enemy.Slime
{
  public class FuncMonster : MonoBehaviour, IFuncMonster
  {
    public void Dead()
    {
      GameObject.Destroy(this.gameObject);
    }
  }
}
