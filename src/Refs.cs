/// <summary>
/// Global slot that UnderConstructionSpritesManager fills with itself when it awakes.
/// </summary>
public static class Refs
{
	public static UnderConstructionSpritesManager UnderConstructionSpritesManager;
}
