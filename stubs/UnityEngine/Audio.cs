// Stand-in for Unity's audio types: clips and settings are held; nothing is played.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
}
