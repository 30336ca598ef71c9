// Stand-in for UnityEngine's Renderer, MeshRenderer, SkinnedMeshRenderer, SpriteRenderer, Material, Shader, Texture, Texture2D, Sprite, TextMesh, Projector, Light and ParticleSystem (the engine is not here).
using System.Collections.Generic;

namespace UnityEngine
{
	// Draws nothing; keeps what is set on it.
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		bool m_Instanced;

		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0)
					m_Materials = new Material[1];
				else
					m_Materials = (Material[])m_Materials.Clone();
				m_Materials[0] = value;
				m_Instanced = false;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set
			{
				m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
				m_Instanced = false;
			}
		}

		// The first read gives this renderer its own copy of the shared material (a blank one
		// when there is none).
		public Material material
		{
			get
			{
				if (!m_Instanced || m_Materials.Length == 0 || m_Materials[0] == null)
				{
					Material shared = sharedMaterial;
					Material own = shared != null ? new Material(shared) : new Material((Shader)null);
					own.name = (shared != null ? shared.name : "Default-Material") + " (Instance)";
					sharedMaterial = own;
					m_Instanced = true;
				}
				return m_Materials[0];
			}
			set
			{
				sharedMaterial = value;
				m_Instanced = true;
			}
		}

		// The world box around what is drawn: the mesh of a MeshFilter on this object, the text of
		// a TextMesh on it (0.1 wide a character, 0.2 high a line), or a point at its position.
		public Bounds bounds
		{
			get
			{
				Bounds local;
				if (!LocalBox(out local))
					return new Bounds(transform.position, Vector3.zero);
				return Collider.WorldBox(transform, local);
			}
		}

		internal virtual bool LocalBox(out Bounds local)
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			if (filter != null && filter.sharedMesh != null)
			{
				local = filter.sharedMesh.bounds;
				return true;
			}
			TextMesh textMesh = GetComponent<TextMesh>();
			if (textMesh != null && !string.IsNullOrEmpty(textMesh.text))
			{
				string[] lines = textMesh.text.Split('\n');
				int longest = 0;
				foreach (string line in lines)
					longest = Mathf.Max(longest, line.Length);
				local = new Bounds(Vector3.zero, new Vector3(longest * 0.1f, lines.Length * 0.2f, 0f));
				return true;
			}
			local = new Bounds();
			return false;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }

		internal override bool LocalBox(out Bounds local)
		{
			if (sprite == null)
			{
				local = new Bounds();
				return false;
			}
			local = sprite.bounds;
			return true;
		}
	}

	// Keeps every value set on it, by property name.
	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			CopyValues(source);
		}

		void CopyValues(Material source)
		{
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Floats = new Dictionary<string, float>(source.m_Floats);
			m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
		}

		// Instantiate gives the copy values of its own.
		internal override Object CloneAsset()
		{
			Material copy = (Material)base.CloneAsset();
			copy.CopyValues(this);
			return copy;
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;

		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

		// A property counts once a value was set for it.
		public bool HasProperty(string propertyName)
		{
			return m_Colors.ContainsKey(propertyName) || m_Floats.ContainsKey(propertyName);
		}

		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }

		public Color GetColor(string propertyName)
		{
			Color value;
			return m_Colors.TryGetValue(propertyName, out value) ? value : new Color(0f, 0f, 0f, 0f);
		}

		public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }

		public float GetFloat(string propertyName)
		{
			float value;
			return m_Floats.TryGetValue(propertyName, out value) ? value : 0f;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets[propertyName] = offset; }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 value;
			return m_Offsets.TryGetValue(propertyName, out value) ? value : Vector2.zero;
		}
	}

	// Any name is found; the same name gives the same shader.
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, Matrix4x4> globalMatrices = new Dictionary<string, Matrix4x4>();

		public static Shader Find(string name)
		{
			Shader shader;
			if (!shaders.TryGetValue(name, out shader))
			{
				shader = new Shader();
				shader.name = name;
				shaders[name] = shader;
			}
			return shader;
		}

		public static void SetGlobalMatrix(string propertyName, Matrix4x4 mat)
		{
			globalMatrices[propertyName] = mat;
		}
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// Takes the size from a PNG header; anything else leaves a 1x1 blank and gives false.
		public bool LoadImage(byte[] data)
		{
			byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			bool png = data != null && data.Length >= 24;
			for (int i = 0; png && i < signature.Length; i++)
				png = data[i] == signature[i];
			if (!png)
			{
				width = 1;
				height = 1;
				return false;
			}
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public class Sprite : Object
	{
		Rect m_Rect;
		Vector2 m_Pivot;
		float m_PixelsPerUnit;

		// The pivot is given as a fraction of the rect.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			Sprite sprite = new Sprite();
			sprite.m_Rect = rect;
			sprite.m_Pivot = pivot;
			sprite.m_PixelsPerUnit = pixelsPerUnit;
			return sprite;
		}

		public Rect rect
		{
			get { return m_Rect; }
		}

		// In units, around the pivot.
		public Bounds bounds
		{
			get
			{
				float w = Mathf.Abs(m_Rect.width) / m_PixelsPerUnit;
				float h = Mathf.Abs(m_Rect.height) / m_PixelsPerUnit;
				return new Bounds(new Vector3((0.5f - m_Pivot.x) * w, (0.5f - m_Pivot.y) * h, 0f), new Vector3(w, h, 0f));
			}
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = string.Empty;
	}

	public class Projector : Behaviour
	{
		public int ignoreLayers { get; set; }
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	// Emits nothing; keeps whether it plays.
	public class ParticleSystem : Component
	{
		bool m_Playing;

		public float startSize { get; set; } = 1f;

		public bool isPlaying { get { return m_Playing; } }

		public void Play()
		{
			m_Playing = true;
		}

		public void Pause()
		{
			m_Playing = false;
		}
	}
}
