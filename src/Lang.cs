/// <summary>
/// Saved as its int, EN 0 and FR 1, so reordering changes saved choices.
/// </summary>
public enum Lang
{
    EN,
    FR
}
