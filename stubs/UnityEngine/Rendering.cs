// Stand-in for the Unity engine: Texture, Texture2D, Material and Renderer (state only, nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A blank placeholder with a name and a size.</summary>
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	/// <summary>Textures and texture offsets by property name; mainTexture is "_MainTex".</summary>
	public class Material : Object
	{
		readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			foreach (KeyValuePair<string, Texture> kv in source.m_textures)
				m_textures[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, Vector2> kv in source.m_offsets)
				m_offsets[kv.Key] = kv.Value;
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			m_textures[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return m_textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			m_offsets[propertyName] = offset;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return m_offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}
	}

	/// <summary>
	/// The first read of `material` gives this renderer its own copy of the shared material (as
	/// Unity does); from then on material and sharedMaterial are that copy.
	/// </summary>
	public class Renderer : Component
	{
		bool m_enabled = true;
		Material m_material;
		[NonSerialized] bool m_ownMaterial;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

		public Material sharedMaterial
		{
			get { return m_material; }
			set { m_material = value; m_ownMaterial = false; }
		}

		public Material material
		{
			get
			{
				if (!m_ownMaterial)
				{
					if (ReferenceEquals(m_material, null))
						m_material = new Material();
					else
						m_material = new Material(m_material) { name = m_material.name + " (Instance)" };
					m_ownMaterial = true;
				}
				return m_material;
			}
			set
			{
				m_material = value;
				m_ownMaterial = true;
			}
		}
	}
}
