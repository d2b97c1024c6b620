// Stand-in for the Unity engine: materials, textures, sprites, meshes, renderers, lights and the scene's
// render and quality settings. They hold what the game sets on them and draw nothing.
using System.Collections.Generic;

namespace UnityEngine {
public class Material : Object {
	public Color color = Color.white;
	public Texture mainTexture;
	public Vector2 mainTextureScale = Vector2.one;
	readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
	public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
	public void CopyPropertiesFromMaterial(Material m) {
		color = m.color; mainTexture = m.mainTexture; mainTextureScale = m.mainTextureScale;
		offsets.Clear();
		foreach (var kv in m.offsets) offsets[kv.Key] = kv.Value;
	}
}

public enum TextureFormat { Alpha8 = 1, ARGB4444, RGB24, RGBA32, ARGB32 }

public class Texture : Object {
	public int width { get; protected set; }
	public int height { get; protected set; }
}

public class Texture2D : Texture {
	Color[] pixels;
	Texture2D() : this(0, 0) {}   // a blank placeholder (Resources)
	public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
	public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) {}
	public void SetPixel(int x, int y, Color c) => pixels[y * width + x] = c;
	public void Apply() {}
}

public class Sprite : Object {}
public class Mesh : Object {}
public class MeshFilter : Component { public Mesh sharedMesh; }

public class Renderer : Component {
	public bool enabled = true, receiveShadows = true;
	public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
	// a renderer starts with one blank material, as Unity's default one; materials gives a copy of the array
	Material[] slots = { new Material { name = "Default-Material" } };
	/// <summary>
	/// Only the array is copied here, and its Material objects are shared. In Unity, reading
	/// materials or material gives the renderer its own Material instances, so editing them leaves
	/// other renderers untouched. Here sharedMaterials also returns these same objects.
	/// </summary>
	public Material[] materials { get => (Material[])slots.Clone(); set => slots = (Material[])value.Clone(); }
	public Material material { get => slots[0]; set => slots[0] = value; }
	public Material[] sharedMaterials => materials;
}
public class MeshRenderer : Renderer {}
public class SkinnedMeshRenderer : Renderer {}

public class LineRenderer : Renderer {
	public Vector3[] positions = new Vector3[2];
	public float startWidth = 1f, endWidth = 1f;
	public Color startColor = Color.white, endColor = Color.white;
	public void SetPosition(int index, Vector3 p) => positions[index] = p;
	public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
}

public class Light : Behaviour {
	public Color color = Color.white;
	public float intensity = 1f, range = 10f, spotAngle = 30f;
}

public static class RenderSettings {
	public static Material skybox;
	public static Color ambientLight, fogColor;
	public static float reflectionIntensity = 1f;
}

public static class QualitySettings {
	static int level;
	public static int GetQualityLevel() => level;
	public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = index;
}
}

namespace UnityEngine.Rendering {
public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
