using UnityEngine;

/// <summary>
/// Model for the unlock popup. Type tells the view what kind of content it announces.
/// </summary>
public class UnlockedPopupModel : Model
{
    public enum Type
    {
        Default,
        Card,
        Spell,
        SpecialAttack

    }

    public void close()
    {

    }
}
