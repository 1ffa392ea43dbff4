/// <summary>
/// A serializable pair of a life count and a character type.
/// </summary>
[System.Serializable]
public class CharacterCombatStats
{
    public int lives;
    public CharacterType type;
}
