// Stand-in for UnityEngine's cameras, renderers, materials, shaders, textures, lightmaps and
// particle systems: they keep their values and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor { get; set; }
		public float orthographicSize { get; set; } = 5f;

		// The enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		// The camera rendering at the moment: none, as nothing renders.
		public static Camera current { get { return null; } }

		// Perspective projection (60 degrees high) onto the screen, in pixels; z is the depth in world units.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = (float)Math.Tan(30 * Mathf.Deg2Rad) * v.z;
			float w = h * Screen.width / Screen.height;
			return new Vector3((v.x / w + 1f) * 0.5f * Screen.width, (v.y / h + 1f) * 0.5f * Screen.height, v.z);
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Shader shader { get; set; }

		internal Material(Shader shader)
		{
			this.shader = shader;
		}

		internal Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			properties = new Dictionary<string, object>(source.properties);
		}

		public Color GetColor(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) ? (Color)v : default(Color); }
		public float GetFloat(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) ? (float)v : 0f; }
		public void SetColor(string propertyName, Color color) { properties[propertyName] = color; }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
		public void SetTexture(string propertyName, Texture texture) { properties[propertyName] = texture; }
	}

	public class Renderer : Component
	{
		Tuple<Renderer, Material> instance;

		// This renderer's own copy of its material, made on first use (a clone makes its own).
		public Material material
		{
			get
			{
				if (instance == null || !ReferenceEquals(instance.Item1, this))
					instance = Tuple.Create(this, instance == null ? new Material(Shader.Find("Diffuse")) : new Material(instance.Item2));
				return instance.Item2;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public enum TextureFormat { RGB24 = 3 }

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		readonly int width, height;
		Color[][] levels;
		public int mipmapCount { get; } = 1;

		public Texture2D()
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			if (mipmap)
				mipmapCount = 1 + (int)Math.Log(Math.Max(Math.Max(width, height), 1), 2);
		}

		Color[] Level(int mip)
		{
			if (levels == null)
				levels = new Color[mipmapCount][];
			return levels[mip] ?? (levels[mip] = new Color[Math.Max(1, width >> mip) * Math.Max(1, height >> mip)]);
		}

		// Nothing is drawn on the screen, so there is nothing to read: the pixels stay as they are.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
		}

		public Color[] GetPixels(int miplevel) { return (Color[])Level(miplevel).Clone(); }
		public void SetPixels(Color[] colors, int miplevel) { colors.CopyTo(Level(miplevel), 0); }
		public void Apply() { }
	}

	public class LightmapData
	{
		public Texture2D lightmapFar { get; set; }
		public Texture2D lightmapNear { get; set; }
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
	}

	public class ParticleSystem : Component
	{
		public Color startColor { get; set; } = Color.white;
	}
}
