/*
 * Rolls a percentage chance: true when a uniform draw in [0, 100) is at most chance.
 */
using System;

namespace Assets.RandomHelp
{
  public static class Randoms
  {
    public static bool Probability(float chance)
    {
      Random r = new Random();
      var probability = r.NextDouble() * 100;
      return probability <= chance;
    }
  }
}
