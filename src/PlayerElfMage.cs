/// <summary>
/// Player mage subtype with no behaviour beyond PlayerMage's.
/// </summary>
public class PlayerElfMage : PlayerMage
{

    public PlayerElfMage()
    {
    }
}
