// Stand-in for MasterAudio's PlaySoundResult (what a play request did).
public class PlaySoundResult
{
	public bool SoundPlayed { get; set; }
	public SoundGroupVariation ActingVariation { get; set; }
}
