/// <summary>
/// Races are numbered from zero, and the numbers index the banner colour and unit layer tables.
/// </summary>
public enum eRace
{
    None = 0,
    Red = 1,
    Blue = 2,
    Green = 3,
    Black = 4
}
