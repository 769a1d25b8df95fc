/*
 * Rolls a percentage chance: true when a uniform draw in [0, 100) is at most chance.
 */
using System;

namespace Assets.RandomHelp
{
  public static class Randoms
  {
    // One generator for every roll: generators made in the same clock tick would share a seed.
    private static readonly Random random = new Random();

    public static bool Probability(float chance)
    {
      var probability = random.NextDouble() * 100;
      return probability <= chance;
    }
  }
}
