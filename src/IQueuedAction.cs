/// <summary>
/// Declares an owning BoardEntity, a check that the owner is ready, and an action to perform.
/// </summary>
public interface IQueuedAction
{
	BoardEntity Owner { get; }

	bool isOwnerReady();
	void performAction();
}
