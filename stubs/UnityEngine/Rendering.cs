// A stand-in for the Unity engine's rendering state, written from the game's calls: renderers, materials,
// particle systems, the skybox setting, textures and gizmos hold their values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Cubemap : Texture { }

    public class Material : Object
    {
        // Replaced, never changed in place, so a field-by-field copy of a material never shares later edits.
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        internal Renderer instanceOf;            // the renderer whose `materials` made this copy

        public Material() { }
        internal Material(Material source)
        {
            name = source.name;
            colors = source.colors;
            offsets = source.offsets;
        }

        public void SetColor(string property, Color value) { colors = new Dictionary<string, Color>(colors) { [property] = value }; }

        public void SetTextureOffset(string property, Vector2 offset) { offsets = new Dictionary<string, Vector2>(offsets) { [property] = offset }; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] shared = new Material[0];

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { if (shared.Length == 0) shared = new Material[1]; else shared = (Material[])shared.Clone(); shared[0] = value; }
        }

        // The first read gives this renderer its own copies of the shared materials (named "... (Instance)")
        // and puts them in its slots; later reads return the same copies.
        public Material[] materials
        {
            get
            {
                Material[] m = (Material[])shared.Clone();
                for (int i = 0; i < m.Length; i++)
                    if (m[i] != null && !ReferenceEquals(m[i].instanceOf, this))
                        m[i] = new Material(m[i]) { name = m[i].name + " (Instance)", instanceOf = this };
                shared = m;
                return (Material[])m.Clone();
            }
            set { sharedMaterials = value; }
        }

        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones = new Transform[0];
        public bool updateWhenOffscreen;
    }

    // Plays until stopped; it counts as playing only while its object is active.
    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying { get { return playing && gameObject.activeInHierarchy; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
