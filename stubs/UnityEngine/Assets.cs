// Stand-in for the Unity engine: Camera, audio, meshes, materials, textures and GUI text. They keep the
// values they are given; nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		/// <summary>
		/// Defaults to 100 here, while a Unity camera starts with an orthographic size of 5.
		/// </summary>
		public float orthographicSize = 100f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.s_objects)
				{
					if (!go.m_destroyed && go.tag == "MainCamera" && go.m_active)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		float aspect { get { return (float)Screen.width / Screen.height; } }

		// orthographic projection; screen (0,0) is the bottom left corner, z is the distance from the camera
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 offset = new Vector3((p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				(p.y / Screen.height - 0.5f) * 2f * orthographicSize, p.z);
			return transform.position + transform.rotation * offset;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 offset = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((offset.x / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
				(offset.y / (2f * orthographicSize) + 0.5f) * Screen.height, offset.z);
		}
	}

	public sealed class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public sealed class AudioSource : Behaviour
	{
		bool m_playing;

		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float volume = 1f;

		public bool isPlaying { get { return m_playing; } }

		/// <summary>
		/// isPlaying stays true until Pause or Stop, even for a clip that is not looped. In Unity,
		/// it turns false when the clip ends.
		/// </summary>
		public void Play() { m_playing = clip != null; }
		public void Pause() { m_playing = false; }
		public void Stop() { m_playing = false; }
		public void PlayOneShot(AudioClip oneShot) { }
	}

	public enum FontStyle
	{
		Normal,
		Bold,
		Italic,
		BoldAndItalic
	}

	public sealed class GUIText : Behaviour
	{
		Material m_material;

		public string text = "";
		public int fontSize;
		public FontStyle fontStyle;

		public Material material
		{
			get { if (m_material == null) m_material = new Material((Shader)null); return m_material; }
			set { m_material = value; }
		}
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			triangles = new int[0];
		}

		public void RecalculateBounds() { }
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_mesh;

		public Mesh mesh
		{
			get { if (m_mesh == null) m_mesh = new Mesh(); return m_mesh; }
			set { m_mesh = value; }
		}
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class Shader : Object
	{
		/// <summary>
		/// Any name yields a new Shader here, unlike Unity, which returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	public sealed class Material : Object
	{
		Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

		public Shader shader;
		public Color color = Color.white;
		public Vector2 mainTextureScale = Vector2.one;

		public Material(Shader shader) { this.shader = shader; }

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return m_textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			m_textures[propertyName] = texture;
		}
	}

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public class Texture : Object
	{
		internal int m_width;
		internal int m_height;

		public FilterMode filterMode = FilterMode.Bilinear;
		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
	}

	public sealed class Texture2D : Texture
	{
		Color[] m_pixels;

		public Texture2D(int width, int height)
		{
			m_width = width;
			m_height = height;
			m_pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < m_width && y < m_height) m_pixels[y * m_width + x] = color;
		}

		public void Apply() { }

		// size from the PNG header (IHDR width and height, big-endian at bytes 16 and 20)
		internal static Texture2D FromPng(byte[] data, string name)
		{
			int w = 0, h = 0;
			if (data != null && data.Length >= 24 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			Texture2D t = new Texture2D(0, 0);
			t.m_width = w;
			t.m_height = h;
			t.name = name;
			return t;
		}
	}

	public sealed class TextAsset : Object
	{
		string m_text;

		public TextAsset(string text) { m_text = text; }
		public string text { get { return m_text; } }
	}

	public sealed class GUIStyleState
	{
		public Texture2D background;
	}

	public sealed class GUIStyle
	{
		GUIStyleState m_normal = new GUIStyleState();

		public GUIStyleState normal { get { return m_normal; } set { m_normal = value; } }
	}

	public static class GUI
	{
		// the labels drawn by OnGUI in the current frame
		internal static List<string> s_labels = new List<string>();

		public static void Label(Rect position, string text)
		{
			s_labels.Add(text);
		}
	}
}
