// Stand-in for the Unity engine: rendering, sound, camera, input and resources as plain stand-ins
// (blank art, no sound). Screen.SetResolution, Input.SetTouches and Resources.Register are how the
// host feeds them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A blank placeholder, one unit square.</summary>
	public class Sprite : Object { }

	public class Material : Object { }

	public struct Bounds
	{
		public Vector3 size;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public Material material;

		public Bounds bounds => new Bounds { size = Size() };

		internal virtual Vector3 Size() => Vector3.zero;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;

		/// <summary>
		/// Size is the local scale alone. Unity's bounds are in world space and also reflect parent
		/// scale and rotation.
		/// </summary>
		internal override Vector3 Size() => sprite == null ? Vector3.zero : new Vector3(transform.localScale.x, transform.localScale.y, 0);
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; internal set; }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;

		/// <summary>
		/// This gives every clip of the controller and ignores layerIndex, where Unity returns only
		/// the clips playing on that layer.
		/// </summary>
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
			runtimeAnimatorController == null ? new AnimatorClipInfo[0] : runtimeAnimatorController.animationClips.Select(c => new AnimatorClipInfo { clip = c }).ToArray();
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop. In Unity it turns false once a non-looping clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	/// <summary>An orthographic camera centred on its position.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

		float PixelsPerUnit => Screen.height / (2 * orthographicSize);

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) / PixelsPerUnit, c.y + (position.y - Screen.height / 2f) / PixelsPerUnit, c.z + position.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) * PixelsPerUnit / Screen.width + 0.5f, (position.y - c.y) * PixelsPerUnit / Screen.height + 0.5f, position.z - c.z);
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>Touches are what the host feeds for the frame; there is no mouse.</summary>
	public static class Input
	{
		static Touch[] touches = new Touch[0];

		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static void SetTouches(params Touch[] frameTouches) => touches = frameTouches;

		public static Vector3 mousePosition => Vector3.zero;
		public static bool GetMouseButton(int button) => false;
		public static bool GetMouseButtonDown(int button) => false;
		public static bool GetMouseButtonUp(int button) => false;
	}

	public struct LayerMask { }

	public static class Resources
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Register(string path, Object asset) => assets[path] = asset;

		public static Object Load(string path) => assets.TryGetValue(path, out Object asset) ? asset : null;

		public static T Load<T>(string path) where T : Object => Load(path) as T ?? (Load(path) as GameObject)?.GetComponent<T>();
	}
}
