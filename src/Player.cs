/// <summary>
/// Holds a snapshot of the player's stats copied from the static PlayerCharacter store; later
/// changes to the store do not reach a snapshot that was already made.
/// </summary>
public class Player
{
    float attack;
    float defense;
    float speed;
    int mana;
    float inttelect;
    float lucky;
    float ratio;

    /// <summary>
    /// Reads none of this instance's fields and returns a new object, so it can be called on any
    /// instance.
    /// </summary>
    public Player GetPlayer()
    {
        return new Player
        {
            attack = PlayerCharacter.Attack,
            defense = PlayerCharacter.Defense,
            speed = PlayerCharacter.Speed,
            mana = PlayerCharacter.Mana,
            inttelect = PlayerCharacter.Intellect,
            lucky = PlayerCharacter.Lucky,
            ratio = PlayerCharacter.Ratio
        };
    }
    public float Attack 
    { 
        get => attack;
        set => attack = value;
    }
    public float Defense 
    { 
        get => defense;
        set => defense = value;
    }
    /// <summary>
    /// Speed has no setter, so it is fixed once the snapshot is built.
    /// </summary>
    public float Speed 
    { 
        get => speed;
    }
    public int Mana
    { 
        get => mana;
        set => mana = value; 
    }
    public float Intellect 
    { 
        get => inttelect;
        set => inttelect = value;
    }
    public float Lucky
    { 
        get => lucky; 
        set => lucky=value; 
    }
    public float Ratio
    {
        get => ratio;
        set => ratio = value;
    }

}
