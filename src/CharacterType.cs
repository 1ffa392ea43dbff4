/// <summary>
/// Kinds of character; HERO is the only one declared.
/// </summary>
public enum CharacterType
{
    HERO
}
