// A stand-in for the Unity engine: renderers, sound and the GUI texts and textures, with only what the game
// and the host use. Nothing is drawn; a sound is a line on the console.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class TrailRenderer : Renderer
	{
	}

	public class AudioClip : Object
	{
		public float length; //in seconds, set by the host
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		float playedUntil;

		public bool isPlaying { get { return Time.time < playedUntil; } }

		public void Play ()
		{
			playedUntil = Time.time + clip.length;
			Debug.Log("sound: " + clip.name);
		}

		public void PlayOneShot (AudioClip clip) { Debug.Log("sound: " + clip.name); }
	}

	public class Font : Object
	{
	}

	public class GUIText : Behaviour
	{
		public string text;
		public Font font;
		public Vector2 pixelOffset;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}
}
