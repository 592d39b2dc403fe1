// Stand-in for the Unity engine's built-in components (UnityEngine): Camera, Animation, AudioSource,
// Renderer with its materials, Texture2D, colliders and Rigidbody, kept as plain data. Nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public int eventMask = -1;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); } }

		// Camera space: x right, y up, z forward; the projection is perspective.
		Vector3 ToView(Vector3 world) { return transform.InverseTransformDirection(world - transform.position); }
		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		public Vector3 WorldToViewportPoint(Vector3 world)
		{
			Vector3 v = ToView(world);
			float z = v.z == 0 ? 0.0001f : v.z;
			return new Vector3(0.5f + v.x / (z * TanHalf * aspect) * 0.5f, 0.5f + v.y / (z * TanHalf) * 0.5f, v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector3 v = new Vector3((p.x - 0.5f) * 2f * TanHalf * aspect * p.z, (p.y - 0.5f) * 2f * TanHalf * p.z, p.z);
			return transform.position + transform.rotation * v;
		}
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 v = WorldToViewportPoint(world);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z)); }
		/// <summary>
		/// The ray starts at the camera position here, unlike Unity, whose ray starts on the near
		/// clip plane.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1f)) - transform.position); }
	}

	public class AnimationClip : Object { public float length = 1f; }
	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public List<AnimationClip> clips = new List<AnimationClip>();
		public bool playAutomatically = true;
		AnimationClip playing;
		float startedAt;

		public AnimationClip GetClip(string name) { return Clips().FirstOrDefault(c => c.name == name); }
		public AnimationState this[string name]
		{
			// Each lookup builds a fresh AnimationState, so changes made to it are lost; Unity
			// keeps one state per clip.
			get { AnimationClip c = GetClip(name); return c == null ? null : new AnimationState { clip = c, name = name }; }
		}
		IEnumerable<AnimationClip> Clips() { return clip == null ? clips : new[] { clip }.Concat(clips); }
		public IEnumerator GetEnumerator() { return Clips().Distinct().Select(c => this[c.name]).GetEnumerator(); }
		public bool Play() { return Play(clip != null ? clip.name : null); }
		public bool Play(string name)
		{
			AnimationClip c = name == null ? null : GetClip(name);
			if (c == null) return false;
			playing = c;
			startedAt = Time.time;
			return true;
		}
		public void Rewind() { startedAt = Time.time; }
		public bool isPlaying { get { return playing != null && Time.time - startedAt < playing.length; } }
		public bool IsPlaying(string name) { return isPlaying && playing.name == name; }
		void Awake() { if (playAutomatically) Play(); }
	}

	public class AudioClip : Object { public float length = 1f; }
	public class AudioListener : Behaviour { public static float volume = 1f; }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool mute, loop, playOnAwake;
		float startedAt, pausedAt = -1f;
		bool playing;
		/// <summary>
		/// Position follows realtimeSinceStartup at normal speed; pitch, volume and mute are stored
		/// but change nothing here, unlike Unity, where pitch changes playback speed.
		/// </summary>
		public float time
		{
			get { return !playing ? 0 : (pausedAt >= 0 ? pausedAt : Time.realtimeSinceStartup) - startedAt; }
			set { startedAt = (pausedAt >= 0 ? pausedAt : Time.realtimeSinceStartup) - value; }
		}
		public bool isPlaying { get { return playing && pausedAt < 0 && clip != null && (loop || time < clip.length); } }
		public void Play() { playing = true; pausedAt = -1f; startedAt = Time.realtimeSinceStartup; }
		public void Pause() { if (playing && pausedAt < 0) pausedAt = Time.realtimeSinceStartup; }
		public void UnPause() { if (playing && pausedAt >= 0) { startedAt += Time.realtimeSinceStartup - pausedAt; pausedAt = -1f; } }
		public void Stop() { playing = false; pausedAt = -1f; }
		void Awake() { if (playOnAwake) Play(); }
	}

	public class Texture : Object { public int width, height; public FilterMode filterMode; public TextureWrapMode wrapMode; }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8, ARGB4444, RGB24, RGBA32, ARGB32 }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipmap = true)
		{
			this.width = width;
			this.height = height;
		}
		/// <summary>
		/// Pixels are dropped in this stub, unlike Unity, which stores them in the texture.
		/// </summary>
		public void SetPixels32(Color32[] colors) { }
		public void Apply(bool updateMipmaps = true) { }
	}

	/// <summary>
	/// Any name gives a new Shader here, unlike Unity, which returns null for a shader it cannot
	/// find.
	/// </summary>
	public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; shader = source.shader; }
		public Material(Shader shader) { this.shader = shader; }
		public void SetTexture(string property, Texture t) { if (property == "_MainTex") mainTexture = t; }
		public void SetFloat(string property, float value) { }
	}

	// Unity hands each renderer its own copies of the shared materials the first time they are asked for.
	public class Renderer : Component
	{
		public Material[] sharedMaterials = new Material[0];
		bool copied;
		public bool enabled = true;
		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { sharedMaterials = new[] { value }; copied = false; }
		}
		public Material[] materials
		{
			get
			{
				if (!copied) { sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray(); copied = true; }
				return sharedMaterials;
			}
			set { sharedMaterials = value; copied = true; }
		}
		public Material material
		{
			get { return materials.Length > 0 ? materials[0] : null; }
			set { materials = new[] { value }; }
		}
	}
	public class MeshRenderer : Renderer { }

	public class Collider : Component { public bool enabled = true; }
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
	}
	public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
	public class Rigidbody : Component
	{
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		/// <summary>
		/// The transform turns at once here; Unity applies MoveRotation during the next physics
		/// step.
		/// </summary>
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
	}
}
