// Stand-in for MasterAudio's DarkTonic.MasterAudio namespace (src imports it; the stand-in's types are global).
namespace DarkTonic.MasterAudio
{
	internal static class NamespaceHook
	{
	}
}
