// Stand-in for the Unity engine: AudioClip and AudioSource (what plays is recorded in Host.Played).
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		readonly float m_length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			m_length = length;
		}

		public static AudioClip Create(string name, float length)
		{
			return new AudioClip(name, length);
		}

		/// <summary>Seconds.</summary>
		public float length { get { return m_length; } }
	}

	/// <summary>
	/// Play and PlayOneShot append "&lt;object name&gt;: &lt;clip name&gt;" to Host.Played. isPlaying is true
	/// after Play until Stop, or until the clip's length has passed unless it loops.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;

		[NonSerialized] bool m_playing;
		[NonSerialized] double m_startTime;

		public bool isPlaying
		{
			get
			{
				if (!m_playing || ReferenceEquals(clip, null))
					return false;
				return loop || Host.s_time - m_startTime < clip.length;
			}
		}

		bool CanPlay()
		{
			if (enabled && gameObject.activeInHierarchy)
				return true;
			Debug.LogWarning("Can not play a disabled audio source");
			return false;
		}

		public void Play()
		{
			if (ReferenceEquals(clip, null) || !CanPlay())
				return;
			m_playing = true;
			m_startTime = Host.s_time;
			Host.Played.Add(gameObject.name + ": " + clip.name);
		}

		public void Stop()
		{
			m_playing = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (ReferenceEquals(clip, null) || !CanPlay())
				return;
			Host.Played.Add(gameObject.name + ": " + clip.name);
		}
	}
}
