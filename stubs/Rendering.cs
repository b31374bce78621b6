// Stand-in for the engine: renderers, materials, meshes, textures, sound, particles and the camera, all with blank art.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class AudioClip : Object
	{
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];

		/// <summary>
		/// Does nothing, because this mesh keeps no bounds.
		/// </summary>
		public void RecalculateBounds()
		{
		}
	}

	public class Material : Object
	{
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material()
		{
		}

		public Material(Material copy)
		{
			textures = new Dictionary<string, Texture>(copy.textures);
			floats = new Dictionary<string, float>(copy.floats);
			colors = new Dictionary<string, Color>(copy.colors);
			name = copy.name;
		}

		public Texture GetTexture(string property) => textures.TryGetValue(property, out Texture t) ? t : null;
		public void SetTexture(string property, Texture texture) => textures[property] = texture;
		public float GetFloat(string property) => floats.TryGetValue(property, out float f) ? f : 0f;
		public void SetFloat(string property, float value) => floats[property] = value;
		public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : new Color();
		public void SetColor(string property, Color color) => colors[property] = color;

		public Color color
		{
			get => GetColor("_Color");
			set => SetColor("_Color", value);
		}

		public Texture mainTexture
		{
			get => GetTexture("_MainTex");
			set => SetTexture("_MainTex", value);
		}
	}

	public class Renderer : Component
	{
		static ConditionalWeakTable<Renderer, Material[]> instanced = new ConditionalWeakTable<Renderer, Material[]>();

		public Material[] sharedMaterials = new Material[0];
		public bool enabled = true;

		public Material[] materials
		{
			get
			{
				if (!instanced.TryGetValue(this, out Material[] own) || own != sharedMaterials)
				{
					// The copies keep the shared material's name, whereas Unity names per-renderer
					// copies with an " (Instance)" suffix.
					sharedMaterials = Array.ConvertAll(sharedMaterials, m => m == null ? null : new Material(m));
					instanced.AddOrUpdate(this, sharedMaterials);
				}
				return sharedMaterials;
			}
			set
			{
				sharedMaterials = value;
				instanced.AddOrUpdate(this, value);
			}
		}

		public Material material
		{
			get
			{
				Material[] m = materials;
				return m.Length > 0 ? m[0] : null;
			}
			set
			{
				Material[] m = materials;
				if (m.Length > 0)
					m[0] = value;
				else
					materials = new Material[] { value };
			}
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		[NonSerialized] Mesh instance;

		// Like the engine, the first read gives this filter its own copy of the shared mesh.
		public Mesh mesh
		{
			get
			{
				if (instance == null && sharedMesh != null)
					instance = new Mesh { name = sharedMesh.name, vertices = (Vector3[])sharedMesh.vertices.Clone() };
				return instance;
			}
			set { sharedMesh = instance = value; }
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public float volume = 1f;

		/// <summary>
		/// Plays nothing and keeps no playback state.
		/// </summary>
		public void Play()
		{
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float maxEmission;
		public Vector3 worldVelocity;
		public Vector3 localVelocity;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>
		/// Picks the first enabled camera found, with no tag check; Unity's main camera is the
		/// first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera mainCamera
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
					if (c.enabled)
						return c;
				return null;
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = transform.InverseTransformPoint(p);
			float z = local.z == 0f ? 1e-6f : local.z;
			float tan = MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = Screen.width / (float)Screen.height;
			return new Vector3(0.5f + local.x / (z * tan * aspect) / 2f, 0.5f + local.y / (z * tan) / 2f, local.z);
		}
	}
}
