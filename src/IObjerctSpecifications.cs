/// <summary>
/// Requires a Dead method; the stat properties are static members of the interface itself, which
/// implementers' same-named instance properties do not replace.
/// </summary>
public interface IObjerctSpecifications
{
    void Dead();

    public static string Name { get; }
    public static float Attack { get; set; }
    public static float Defense { get; set; }
    public static float Health { get; set; }
    public static float HealthMax { get; set; }
    public static float Speed { get; set; }
    public static float Intellect { get; set; }
    public static float Lucky { get; set; }
    public static float OP { get; set; }
}
