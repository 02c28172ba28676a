// Stand-in for the Unity engine: sprites, renderers, the animator, text meshes and sound. Nothing is drawn or
// heard: the values are kept for the host to print, and each sound that starts writes a line.
using System;

namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class Material
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Material material = new Material();
		public int sortingOrder;
		public string sortingLayerName = "Default";

		internal override Component CopyTo(GameObject copy)
		{
			SpriteRenderer k = (SpriteRenderer)base.CopyTo(copy);
			k.material = new Material { color = material.color };
			return k;
		}
	}

	/// <summary>No animation is played.</summary>
	public class Animator : Component
	{
		public void SetInteger(string name, int value)
		{
		}

		public void SetTrigger(string name)
		{
		}
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Component
	{
		float level = 1;
		bool playing;
		float startAt;

		public AudioClip clip;
		public bool mute;

		/// <summary>Kept within 0..1.</summary>
		public float volume
		{
			get { return level; }
			set { level = Math.Clamp(value, 0, 1); }
		}

		/// <summary>True from Play or PlayDelayed until the clip's length has passed after it starts, or Stop.</summary>
		public bool isPlaying
		{
			get { return playing && Time.time < startAt + (clip == null ? 0 : clip.length); }
		}

		public void Play()
		{
			PlayDelayed(0);
		}

		public void PlayDelayed(float delay)
		{
			playing = true;
			startAt = Time.time + delay;
			Console.WriteLine("sound: " + (clip == null ? "none" : clip.name));
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
