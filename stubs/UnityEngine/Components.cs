// Stand-in for the Unity engine's built-in components (the engine is not rebuilt here): rendering
// keeps its state but draws no pixels, cameras project for real, sphere colliders answer ray casts,
// a NavMeshAgent walks in a straight line, sound is never heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Materials, meshes and renderers hold plain fields that scripts read back, and
    /// Physics.Raycast asks each collider in turn and keeps the nearest hit.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
    public class Texture2D : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        internal Renderer owner;
        readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) : this(source.shader)
        {
            name = source.name;
            color = source.color;
            foreach (var t in source.textures) textures[t.Key] = t.Value;
        }
        public void SetTexture(string property, Texture2D texture) { textures[property] = texture; }
        public Texture2D GetTexture(string property) { Texture2D t; textures.TryGetValue(property, out t); return t; }
    }

    public class Mesh : Object
    {
        /// <summary>
        /// These arrays are stored and handed out as they are, whereas Unity's mesh getters return
        /// copies, so changing an element here changes the mesh without assigning the array back.
        /// </summary>
        public Vector3[] vertices, normals;
        public Vector2[] uv, uv2;
        public Color[] colors;
        public Bounds bounds;
        List<int[]> submeshes = new List<int[]> { new int[0] };
        public int vertexCount { get { return vertices == null ? 0 : vertices.Length; } }
        public int subMeshCount
        {
            get { return submeshes.Count; }
            set { while (submeshes.Count < value) submeshes.Add(new int[0]); submeshes.RemoveRange(value, submeshes.Count - value); }
        }
        public void SetTriangles(int[] triangles, int submesh) { submeshes[submesh] = (int[])triangles.Clone(); }
        /// <summary>
        /// Returns the stored array itself, where Unity returns a new copy.
        /// </summary>
        public int[] GetTriangles(int submesh) { return submeshes[submesh]; }
        public void Clear() { vertices = normals = null; uv = uv2 = null; colors = null; submeshes = new List<int[]> { new int[0] }; }

        public void RecalculateBounds()
        {
            if (vertexCount == 0) { bounds = new Bounds(); return; }
            Vector3 min = vertices[0], max = vertices[0];
            foreach (Vector3 v in vertices)
            {
                min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        /// <summary>Each vertex's normal is the normalised sum of its triangles' face normals.</summary>
        public void RecalculateNormals()
        {
            normals = new Vector3[vertexCount];
            foreach (int[] t in submeshes)
                for (int i = 0; i + 2 < t.Length; i += 3)
                {
                    Vector3 n = Vector3.Cross(vertices[t[i + 1]] - vertices[t[i]], vertices[t[i + 2]] - vertices[t[i]]);
                    normals[t[i]] += n; normals[t[i + 1]] += n; normals[t[i + 2]] += n;
                }
            for (int i = 0; i < normals.Length; i++) normals[i] = normals[i].normalized;
        }
    }

    public class MeshFilter : Component { public Mesh mesh; }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }
        /// <summary>This renderer's own copy of its first material, made on first use.</summary>
        public Material material
        {
            get
            {
                Material m = sharedMaterial;
                if (m == null || m.owner != this)
                {
                    // The copy keeps the source's name, whereas Unity adds " (Instance)" to an
                    // instanced material's name.
                    m = m == null ? new Material((Shader)null) : new Material(m);
                    m.owner = this;
                    sharedMaterial = m;
                }
                return m;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class TextMesh : Component { public string text = ""; public Color color = Color.white; }

    public enum TransparencySortMode { Default, Perspective, Orthographic }

    /// <summary>
    /// These are writable fields starting at 800 by 480, while Unity's are read-only properties
    /// that follow the real window.
    /// </summary>
    public static class Screen { public static int width = 800, height = 480; }

    /// <summary>A perspective camera looking along its transform's forward.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public TransparencySortMode transparencySortMode;

        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); } }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }
        float Aspect { get { return Screen.width / (float)Screen.height; } }

        Vector3 ViewDirection(Vector3 screen)
        {
            return new Vector3((screen.x / Screen.width * 2f - 1f) * TanHalf * Aspect, (screen.y / Screen.height * 2f - 1f) * TanHalf, 1f);
        }

        public Ray ScreenPointToRay(Vector3 screen) { return new Ray(transform.position, transform.rotation * ViewDirection(screen)); }
        public Vector3 ScreenToWorldPoint(Vector3 screen) { return transform.position + transform.rotation * (ViewDirection(screen) * screen.z); }

        /// <summary>Pixels from the bottom left; z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            return new Vector3((l.x / (l.z * TanHalf * Aspect) + 1f) * 0.5f * Screen.width, (l.y / (l.z * TanHalf) + 1f) * 0.5f * Screen.height, l.z);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        /// <summary>
        /// Every collider except SphereCollider misses here, while Unity ray casts each collider
        /// shape.
        /// </summary>
        public virtual bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { hit = new RaycastHit(); return false; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        public override bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 oc = ray.origin - transform.TransformPoint(center);
            float b = Vector3.Dot(oc, ray.direction), disc = b * b - (oc.sqrMagnitude - r * r);
            if (disc < 0)
                return false;
            float d = -b - (float)Math.Sqrt(disc);
            if (d < 0 || d > maxDistance)
                return false;
            hit = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = this };
            return true;
        }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider of an active object along the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            bool any = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                RaycastHit h;
                if (c.enabled && c.Raycast(ray, out h, maxDistance) && (!any || h.distance < hit.distance))
                {
                    hit = h;
                    any = true;
                }
            }
            return any;
        }
    }

    /// <summary>Walks its object in a straight line toward destination at speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 velocity;
        bool hasDestination;
        Vector3 _destination;
        public Vector3 destination { get { return _destination; } set { _destination = value; hasDestination = true; } }

        void Update()
        {
            if (!hasDestination)
                return;
            Vector3 to = _destination - transform.position;
            float step = speed * Time.deltaTime;
            velocity = to.normalized * speed;
            // The agent moves at full speed from the first frame and stops dead at the
            // destination, with no acceleration, stopping distance or NavMesh path, unlike Unity's
            // agent.
            transform.position = to.magnitude <= step ? _destination : transform.position + to.normalized * step;
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>
        /// Any name is stored here, while Unity's Animator only knows the parameters of its
        /// controller and warns on others.
        /// </summary>
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; bools.TryGetValue(name, out v); return v; }
    }

    public class ParticleSystem : Component
    {
        public int particleCount;
        /// <summary>
        /// Emit only counts, and the count never falls, whereas in Unity particles die after their
        /// lifetime.
        /// </summary>
        public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color color) { particleCount++; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public void PlayOneShot(AudioClip clip) { }
        public void PlayDelayed(float delay) { }
    }

    public static class Gizmos { public static void DrawWireCube(Vector3 center, Vector3 size) { } }
    public static class GUILayout { public static void BeginVertical() { } public static void EndVertical() { } }
}
