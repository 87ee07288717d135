/// <summary>
/// The kinds of base: none, factory, tower or lab.
/// </summary>
public enum eBaseType
{
	None,
	Factory,
	Tower,
	Lab
}
