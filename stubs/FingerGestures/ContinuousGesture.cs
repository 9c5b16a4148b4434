// Stand-in for FingerGestures' ContinuousGesture (a gesture reported every frame while it lasts; Phase follows State).
public class ContinuousGesture : Gesture
{
	public ContinuousGesturePhase Phase
	{
		get
		{
			switch (State)
			{
				case GestureRecognitionState.Started: return ContinuousGesturePhase.Started;
				case GestureRecognitionState.InProgress: return ContinuousGesturePhase.Updated;
				case GestureRecognitionState.Ended: return ContinuousGesturePhase.Ended;
				default: return ContinuousGesturePhase.None;
			}
		}
	}
}
