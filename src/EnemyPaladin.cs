/// <summary>
/// Enemy mage subtype with no behaviour of its own.
/// </summary>
public class EnemyPaladin : EnemyMage {
}
