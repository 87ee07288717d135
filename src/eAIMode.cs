/// <summary>
/// AI difficulty levels, ranging from passive to hard.
/// </summary>
public enum eAIMode
{
    passive,
    easy,
    medium,
    hard
}
