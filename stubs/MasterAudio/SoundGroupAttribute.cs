// Stand-in for MasterAudio's [SoundGroup] inspector attribute (marks a string field holding a sound group name).
public class SoundGroupAttribute : UnityEngine.PropertyAttribute
{
}
