/*
 * Holds shared read-only colours for the skill tree, combat effects, tooltips, magic slots and the
 * trader screen, set once at static initialisation.
 */
using UnityEngine;

public static class Color_UI{
  public static Color ColorSkillsCanUnlocked { get; private set; } = new(0.4f, 0.4f, 0.4f, 255f);
  public static Color ColorSkillsCanLocked { get; private set; } = Color.red;
  public static Color ColorSkillsUnlocked { get; private set; } = Color.white;
  public static Color ColorGameOriginPerson { get; private set; } = Color.white;
  public static Color ColorGameHIT { get; private set; } = Color.red;
  public static Color ColorGameFreezing { get; private set; } = Color.cyan;
  public static Color ColorGameTextDamage { get; private set; } = Color.yellow;
  /// <summary>
  /// Opaque light red.
  /// </summary>
  public static Color ColorGameBackKeyboard { get; private set; } = new(1f, 0.5f, 0.5f, 1f);
  public static Color ColorGameBackKeyboardActive { get; private set; } = new(0f, 255f, 255f, 255f);
  /// <summary>
  /// With three components the alpha defaults to 1, giving an opaque grey.
  /// </summary>
  public static Color ColorItemInfoNotActive { get; private set; } = new(0.67f, 0.67f, 0.67f);
  public static Color ColorItemInfoActive { get; private set; } = Color.green;
  public static Color ColorMagicBase { get; private set; } = Color.white;
  public static Color ColorSpeceficDefault { get; private set; } = Color.white;
  public static Color ColorSpeceficBlock { get; private set; } = Color.red;
  public static Color ColorSpeceficActive { get; private set; } = Color.green;
  public static Color ColorTabsSkillsSelected { get; private set; } = Color.green;
  public static Color ColorTabsSkillsDeselected { get; private set; } = Color.white;
  public static Color ColorToolTipBlocked { get; private set; } = Color.red;
  public static Color ColorToolTipNotActive { get; private set; } = Color.white;
  public static Color ColorToolTipActive { get; private set; } = Color.green;
  public static Color ColorChangeTraderUnblocked { get; private set; } = Color.green;
  /// <summary>
  /// Red at half opacity.
  /// </summary>
  public static Color ColorChangeTraderBlocked { get; private set; } = new(1f, 0f, 0f, 0.5f);
  public static Color ColorChangeTraderSelected { get; private set; } = new(0.5f, 0.5f, 0.5f, 1f);
  public static Color ColorChangeTraderImageActiveOn { get; private set; } = Color.white;
  public static Color ColorChangeTraderImageActiveOff { get; private set; } = Color.red;
  /// <summary>
  /// Opaque white; TraderCenterExchange alternates it with ColorChangeTraderInvisible to show one
  /// trader icon and hide the other.
  /// </summary>
  public static Color ColorChangeTraderNonInvisible { get; private set; } = Color.white;
  /// <summary>
  /// White with alpha 0, so an Image using it is fully transparent while keeping its RGB.
  /// </summary>
  public static Color ColorChangeTraderInvisible { get; private set; } = new(1f, 1f, 1f, 0f);
  public static Color ColorMagicSlotIsOccupied {get; private set;} = Color.white;
  /// <summary>
  /// Opaque mid-grey, the counterpart of white for a magic slot.
  /// </summary>
  public static Color ColorMagicSlotIsNotOccupied {get; private set;} = new(0.4f, 0.4f, 0.4f, 1f);
}
