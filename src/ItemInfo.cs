/*
 * Item definition asset holding an id, display name, icon, stack limit, price, exchange tier,
 * description and a help type with an amount. All values are set in the Inspector and read through
 * getters.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ItemInfo", menuName = "GamePlay/New ItemInfo")]
public class ItemInfo : ScriptableObject
{
    [SerializeField] private int id;
    [SerializeField] private string nameItem;

    /// <summary>
    /// Enum fields are stored in assets by their numbers, so a name must keep its value or existing
    /// assets will read differently.
    /// </summary>
    public enum TypeHelps
    {
        None = 0, Mana = 1, ManaProc = 2, Helth = 3, HelthProc = 4
    }
    public enum Exchange
    {
        None = 0, One = 1, Two = 2, Tree = 3
    }

    [SerializeField] private Sprite img;
    [SerializeField] private int maxCountObject;
    [SerializeField] private int priceKulta;
    [SerializeField] private Exchange listExchange;
    [SerializeField] private string info;
    [SerializeField] private TypeHelps typeHelp;
    [SerializeField] private int help;


    public int Id => id;
    public string Name => nameItem;
    public Sprite Img => img;
    public int MaxCountObject => maxCountObject;
    public int PriceKulta => priceKulta;
    public Exchange ListExchange => listExchange;
    public string Info => info;
    public TypeHelps TypeHelp => typeHelp;
    public int Help => help;
}
