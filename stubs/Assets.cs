// Stand-in for the Unity 4 engine's assets and media components: AudioClip, AudioSource, Material,
// Texture, Renderer, Camera, Animation, AsyncOperation and GUILayout. Nothing is drawn or heard
// here: each keeps the state the game sets and reads.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Material : Object
	{
		Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();

		public Texture mainTexture;

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			m_offsets[propertyName] = offset;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 offset;
			m_offsets.TryGetValue(propertyName, out offset);
			return offset;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
	}

	public enum WrapMode
	{
		Default, Once, Loop, PingPong, ClampForever
	}

	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		public WrapMode wrapMode;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

		public string playing;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				m_states.TryGetValue(name, out state);
				return state;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			m_states[newName] = new AnimationState();
		}

		public void CrossFade(string animation)
		{
			playing = animation;
		}
	}

	public class AsyncOperation
	{
	}

	public class GUILayoutOption
	{
		internal float m_value;
	}

	// Controls are not drawn: their texts are kept for the start to show, and a button answers
	// true on the frame after the start pressed it.
	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			Engine.Gui.Add("[" + text + "]");
			return Engine.m_press == text;
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
			Engine.Gui.Add(text);
		}

		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption { m_value = height };
		}

		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption { m_value = width };
		}
	}
}
