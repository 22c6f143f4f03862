// Stand-in for Unity's Camera, renderers, materials, textures, sprites, Gizmos, Animator and ParticleSystem (not Unity's code):
// nothing is drawn or animated; they keep what the game sets (blank textures, animator parameters, particle time).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1 }

	public class Camera : Behaviour
	{
		static readonly List<Camera> all = new List<Camera>();

		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor;
		public RenderTexture targetTexture;

		public Camera() { all.Add(this); }

		// The first enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				all.RemoveAll(c => c.destroyed);
				return all.Find(c => c.go != null && c.isActiveAndEnabled && c.CompareTag("MainCamera"));
			}
		}

		public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
		public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

		/// <summary>
		/// Draws nothing here, where Unity renders into targetTexture or the screen.
		/// </summary>
		public void Render() { }

		public void CopyFrom(Camera other)
		{
			fieldOfView = other.fieldOfView;
			nearClipPlane = other.nearClipPlane;
			depth = other.depth;
			cullingMask = other.cullingMask;
			clearFlags = other.clearFlags;
			backgroundColor = other.backgroundColor;
			targetTexture = other.targetTexture;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Always gives a new shader, where Unity returns null for a name it can't find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material() { }
		/// <summary>
		/// The shader is ignored; Unity builds the material from it.
		/// </summary>
		public Material(Shader shader) { }

		public Material(Material source)
		{
			name = source.name;
			foreach (KeyValuePair<string, float> pair in source.floats)
				floats[pair.Key] = pair.Value;
		}

		public void SetFloat(string name, float value) => floats[name] = value;
	}

	public class Renderer : Component
	{
		[SerializeField] Material m_Material;
		[NonSerialized] bool instanced;

		// As in Unity, reading material gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!instanced)
					m_Material = m_Material == null ? new Material() : new Material(m_Material) { name = m_Material.name + " (Instance)" };
				instanced = true;
				return m_Material;
			}
			set
			{
				m_Material = value;
				instanced = false;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public enum TextureFormat { RGB24 = 3 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

		/// <summary>
		/// Copies no pixels, so the texture stays blank.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public enum AnimatorUpdateMode { Normal, UnscaledTime }

	public struct AnimatorStateInfo
	{
		public float length { get; internal set; }
	}

	// Records parameters and triggers (a trigger reads as true through GetBool until reset) and the state last played.
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public AnimatorUpdateMode updateMode;
		public string playedState { get; private set; }

		public void SetTrigger(string name) => parameters[name] = true;
		public void ResetTrigger(string name) => parameters[name] = false;
		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => playedState = stateName;
		/// <summary>
		/// Length is always 1 here, not the length of the playing clip as in Unity.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = 1f };
	}

	// Plays from its creation: time is the game time since then.
	public class ParticleSystem : Component
	{
		[NonSerialized] readonly double startTime = Time.now;
		public float time => (float)(Time.now - startTime);
	}
}
