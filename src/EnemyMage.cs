/// <summary>
/// Mage subclass whose type, not tag, makes units count as enemy side.
/// </summary>
public class EnemyMage : Mage {
}
