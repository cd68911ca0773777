// Stand-in for the Unity engine (UnityEngine): meshes, materials, cameras, particles, sound and
// physics. Nothing is drawn or heard: assets are plain named objects, a played clip prints
// "sfx: NAME", and SphereCast sweeps a sphere against the active box and sphere colliders.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        [NonSerialized] bool ownMesh;
        public Mesh mesh
        {
            get
            {
                if (!ownMesh && sharedMesh != null) sharedMesh = new Mesh { name = sharedMesh.name, bounds = sharedMesh.bounds };
                ownMesh = true;
                return sharedMesh;
            }
        }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class RenderTexture : Texture { }

    // Shader values reach no renderer, so setting them does nothing.
    public class Shader : Object
    {
        public bool isSupported = true;
        public static void SetGlobalFloat(string name, float value) { }
        public static void SetGlobalVector(string name, Vector3 value) { }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        public Material(Shader shader) { name = shader == null ? "" : shader.name; }
        public Material(Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; }
        /// <summary>
        /// SetFloat ignores its arguments in this stub, whereas Unity stores the value as a shader
        /// property of the material.
        /// </summary>
        public void SetFloat(string name, float value) { }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        [NonSerialized] bool ownMaterial;
        public Material material
        {
            get
            {
                if (!ownMaterial) sharedMaterial = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial);
                ownMaterial = true;
                return sharedMaterial;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public static class Graphics
    {
        /// <summary>
        /// Both Blit overloads do nothing here, so dest keeps its contents; Unity copies source
        /// into dest, through mat's shader in the second overload.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static float fogStartDistance, fogEndDistance;
        public static Material skybox;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.ActiveObjects())
                    if (go.tag == "MainCamera" && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
                return null;
            }
        }
    }

    public class ParticleSystem : Component
    {
        public struct Particle { public Vector3 position; }

        public int maxParticles = 100;
        public bool isPlaying = true;
        [NonSerialized] Particle[] live;

        /// <summary>
        /// Unity returns the particles the system currently holds; this stub makes maxParticles
        /// particles at random positions within 10 units of the zero point on the first call and
        /// returns those until SetParticles replaces them.
        /// </summary>
        public int GetParticles(Particle[] particles)
        {
            if (live == null)
            {
                live = new Particle[maxParticles];
                for (int i = 0; i < live.Length; i++) live[i].position = 10f * Random.insideUnitSphere;
            }
            int count = Math.Min(particles.Length, live.Length);
            Array.Copy(live, particles, count);
            return count;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            live = new Particle[size];
            Array.Copy(particles, live, size);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { Host.Print("sfx: " + clip.name); }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Interactable" };
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 center;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            foreach (GameObject go in Host.ActiveObjects())
            {
                foreach (Collider c in go.components.OfType<Collider>())
                {
                    if (c.destroyed || !c.enabled) continue;
                    float t = Sweep(c, origin, radius, dir);
                    if (t < 0 || t > best) continue;
                    best = t;
                    hitInfo = new RaycastHit { collider = c, distance = t, point = origin + t * dir };
                }
            }
            return hitInfo.collider != null;
        }

        // Distance along dir at which the sphere first touches the collider, or -1.
        static float Sweep(Collider c, Vector3 origin, float radius, Vector3 dir)
        {
            Transform t = c.transform;
            Vector3 scale = t.lossyScale;
            Vector3 center = t.TransformPoint(c.center);
            SphereCollider sphere = c as SphereCollider;
            if (sphere != null)
            {
                float r = sphere.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z))) + radius;
                Vector3 oc = origin - center;
                float b = Vector3.Dot(oc, dir), q = Vector3.Dot(oc, oc) - r * r;
                // A collider that the sphere already overlaps gives a hit at distance 0 here,
                // whereas Unity's SphereCast does not report colliders that overlap the sphere
                // where it starts.
                if (q <= 0) return 0;
                float disc = b * b - q;
                if (disc < 0 || b > 0) return -1;
                return -b - (float)Math.Sqrt(disc);
            }
            // The box in its own axes, grown by the radius on every side (slab test).
            Quaternion inv = Quaternion.Inverse(t.rotation);
            Vector3 o = inv * (origin - center), d = inv * dir;
            Vector3 half = Vector3.Scale(((BoxCollider)c).size * 0.5f, scale);
            float enter = 0f, exit = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { Math.Abs(half.x) + radius, Math.Abs(half.y) + radius, Math.Abs(half.z) + radius };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-6f)
                {
                    if (Math.Abs(os[i]) > hs[i]) return -1;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter <= exit ? enter : -1;
        }
    }
}
