/// <summary>
/// Kinds of reward, with None first as the default and UnKnow last.
/// </summary>
public enum AwardType
{
    None,
    Gold,
    Gem,
    Fish,
    Crystal,
    UnKnow
}
