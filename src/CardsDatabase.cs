/// <summary>
/// Serializable ObjectsDatabase of Card, adding no members of its own.
/// </summary>
[System.Serializable]
public class CardsDatabase : ObjectsDatabase<Card>
{
}
