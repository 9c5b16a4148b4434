/// <summary>
/// Marker with no members, implemented by DialogueOutcome and DialogueOutcomes.
/// </summary>
public interface IDialogueSubelement
{
}
