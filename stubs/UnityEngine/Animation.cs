// Stand-in for Unity's Animator and audio. No controller graph exists (it is art): the Animator keeps the
// current state per layer; Play(X), a trigger X or a true bool X makes X the state, and a trigger's state
// goes back to the entry state (Idle) after a second. Audio prints the clip it plays.
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}
	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	public struct AnimatorStateInfo
	{
		internal string m_name;
		internal float m_time;
		public int fullPathHash => Animator.StringToHash("Base Layer." + m_name);
		public float normalizedTime => m_time;
		public float length => 1f;
		public bool loop => true;
		public bool IsName(string name) => name == m_name || name == "Base Layer." + m_name;
	}


	public class Animator : Behaviour
	{
		/// <summary>The entry state a scene's controller starts in and a trigger's state returns to.</summary>
		public string entryState = "Idle";
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
		readonly Dictionary<int, string> m_state = new Dictionary<int, string>();
		readonly Dictionary<int, float> m_since = new Dictionary<int, float>();
		readonly Dictionary<int, bool> m_fromTrigger = new Dictionary<int, bool>();

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}

		string State(int layer)
		{
			if (!m_state.TryGetValue(layer, out string s)) return entryState;
			if (m_fromTrigger.TryGetValue(layer, out bool t) && t && Time.time - m_since[layer] >= 1f - 1e-4f)
			{
				m_fromTrigger[layer] = false;
				return m_state[layer] = entryState;
			}
			return s;
		}
		void Enter(string state, bool trigger, int layer = 0)
		{
			m_state[layer] = state; m_since[layer] = Time.time; m_fromTrigger[layer] = trigger;
		}
		/// <summary>The current state's name on a layer (for the player's show command).</summary>
		public string CurrentState(int layer = 0) => State(layer);

		public void Play(string stateName) => Play(stateName, 0);
		public void Play(string stateName, int layer, float normalizedTime = 0f) => Enter(stateName.Substring(stateName.LastIndexOf('.') + 1), false, layer < 0 ? 0 : layer);
		public void SetTrigger(string name) { m_params[name] = true; Enter(name, true); }
		public void ResetTrigger(string name) { m_params[name] = false; }
		public void SetBool(string name, bool value)
		{
			m_params[name] = value;
			if (value) Enter(name, false);
			else if (State(0) == name) Enter(entryState, false);
		}
		public bool GetBool(string name) => m_params.TryGetValue(name, out object v) && v is bool b && b;
		public void SetFloat(string name, float value) => m_params[name] = value;
		public float GetFloat(string name) => m_params.TryGetValue(name, out object v) && v is float f ? f : 0f;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			string s = State(layerIndex);
			float since = m_since.TryGetValue(layerIndex, out float t) ? Time.time - t : Time.time;
			return new AnimatorStateInfo { m_name = s, m_time = since };
		}
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = true; return true; }
		public bool Play(string name) { isPlaying = true; Engine.Print("animation: " + name); return true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioClip : Object
	{
		/// <summary>Placeholder clips last one second.</summary>
		public float length = 1f;
		public int samples => (int)(length * 44100);
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, playOnAwake = true;
		public float volume = 1f, pitch = 1f, time;
		float m_until = -1f;
		AudioClip m_playing;
		public bool isPlaying => m_playing != null && (loop || Time.time < m_until) && enabled;
		/// <summary>The clip heard last (for the player's show command).</summary>
		public AudioClip LastPlayed => m_playing;
		public void Play()
		{
			if (clip == null) return;
			m_playing = clip; m_until = Time.time + clip.length;
			Engine.Print("audio: " + clip.name);
		}
		public void Play(ulong delay) => Play();
		public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
		public void PlayOneShot(AudioClip c, float volumeScale)
		{
			if (c == null) return;
			m_playing = c; m_until = Time.time + c.length;
			Engine.Print("audio: " + c.name);
		}
		public void Stop() { m_playing = null; }
		public void Pause() { m_playing = null; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
