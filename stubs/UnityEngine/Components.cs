// Stand-in for Unity's built-in components and helpers (Camera, Renderer, Material, LineRenderer,
// ParticleSystem, AudioSource, AudioClip, AudioListener, Gizmos, WWW, LayerMask): plain, nothing is
// rendered or heard; sounds print "[sound] <clip name>".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public bool orthographic = true;
		public float nearClipPlane = 0.3f, farClipPlane = 1000;
		public Color backgroundColor;
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>The first active camera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in World.objects)
				{
					Camera c = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		public float aspect { get { return rect.width * Screen.width / (rect.height * Screen.height); } }

		/// <summary>Orthographic: a ray along the view from the point of the near plane under the pixel.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float u = (position.x - rect.x * Screen.width) / (rect.width * Screen.width) * 2 - 1;
			float v = (position.y - rect.y * Screen.height) / (rect.height * Screen.height) * 2 - 1;
			Vector3 local = new Vector3(u * orthographicSize * aspect, v * orthographicSize, nearClipPlane);
			return new Ray(transform.position + transform.rotation * local, transform.rotation * Vector3.forward);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
	}

	public class Renderer : Component
	{
		bool _enabled = true;
		public Material sharedMaterial;
		[NonSerialized] Material instance;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		/// <summary>This renderer's own copy of its material, made on first use, as in Unity.</summary>
		public Material material
		{
			get
			{
				if (instance == null) instance = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
				return instance;
			}
			set { instance = value; }
		}
	}

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		internal Vector3[] positions = new Vector3[0];
		internal float startWidth, endWidth;
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool loop = true;
		public float duration = 1;
		float startTime = Time.time;
		/// <summary>No particles once emission is off, or once a one-shot system has run its duration.</summary>
		public int particleCount { get { return enableEmission && (loop || Time.time - startTime < duration) ? 1 : 0; } }
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, loop;
		public void Play()
		{
			if (clip != null && !mute) { Console.WriteLine("[sound] " + clip.name); Host.sounds.Add(clip.name); }
		}
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			Console.WriteLine("[sound] " + clip.name);
			Host.sounds.Add(clip.name);
		}
	}

	public class AudioListener : Behaviour { }

	public static class Gizmos
	{
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public static class WWW
	{
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}
}
