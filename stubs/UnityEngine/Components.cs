// Stand-in for the Unity engine's built-in components and assets (Sprite, SpriteRenderer, TextMesh,
// Animator, AudioSource, ParticleSystem, 2D physics bodies and colliders, LineRenderer, Camera):
// they hold their values; nothing is drawn, played or simulated. Physics2D casts test the live
// colliders' places.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { public int width { get; set; } public int height { get; set; } }
    public enum TextureFormat { RGB24 = 3 }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        /// <summary>Nothing is drawn here, so there are no pixels to read.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>A PNG of the texture's size; nothing is drawn here, so every pixel is black.</summary>
        public byte[] EncodeToPNG()
        {
            var pixels = new System.IO.MemoryStream();
            using (var zlib = new System.IO.Compression.ZLibStream(pixels, System.IO.Compression.CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++) zlib.Write(row, 0, row.Length);
            }
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 2;
            PngChunk(png, "IHDR", header);
            PngChunk(png, "IDAT", pixels.ToArray());
            PngChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void PngChunk(System.IO.Stream png, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            BigEndian(chunk, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) chunk[4 + i] = (byte)type[i];
            System.Array.Copy(data, 0, chunk, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= chunk[i];
                for (int bit = 0; bit < 8; bit++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            BigEndian(chunk, data.Length + 8, ~crc);
            png.Write(chunk, 0, chunk.Length);
        }

        static void BigEndian(byte[] buffer, int at, uint value)
        {
            buffer[at] = (byte)(value >> 24);
            buffer[at + 1] = (byte)(value >> 16);
            buffer[at + 2] = (byte)(value >> 8);
            buffer[at + 3] = (byte)value;
        }
    }
    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
    }
    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        public Vector2 pivot { get; set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot }; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        /// <summary>
        /// This is a box centred on the object and sized by its lossy scale, so a scale of 1 gives
        /// a 1×1×1 box, while Unity's bounds come from what the renderer draws.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public TextAnchor anchor { get; set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public float speed { get; set; } = 1f;
        public string currentState { get; private set; }
        public void Play(string stateName) { currentState = stateName; }
        /// <summary>
        /// The layer and normalized time are ignored; only the state name is kept.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }
        /// <summary>
        /// Any name is accepted here and a trigger stays set, since no controller consumes it;
        /// Unity warns about a missing parameter and resets a trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { values[name] = true; }
        public void SetBool(string name, bool value) { values[name] = value; }
        public void SetInteger(string name, int value) { values[name] = value; }
        public bool GetBool(string name) { return values.TryGetValue(name, out object v) && v is bool b && b; }
        /// <summary>The parameters set so far (there is no controller asset here).</summary>
        public AnimatorControllerParameter[] parameters
        {
            get
            {
                var list = new List<AnimatorControllerParameter>();
                foreach (string key in values.Keys) list.Add(new AnimatorControllerParameter { name = key });
                return list.ToArray();
            }
        }
        /// <summary>The clip of the state last played, named after it; empty before any Play.</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            if (currentState == null) return new AnimatorClipInfo[0];
            return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = currentState } } };
        }
    }

    public class AnimatorControllerParameter { public string name { get; set; } }
    public class AnimationClip : Object { public float length { get; set; } }
    public struct AnimatorClipInfo { public AnimationClip clip { get; set; } }

    public class AudioClip : Object { public float length { get; set; } }
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Play(ulong delay) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class ParticleSystem : Component
    {
        float startLifetimeMax = 5f, rateOverDistanceMultiplier = 1f;
        int maxParticles = 1000;

        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public float constantMax { get; set; }
        }
        /// <summary>A view on the system's main settings, written through to it as in Unity.</summary>
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            /// <summary>
            /// There is no curve mode: the setter keeps only constantMax, so a curve with just
            /// constant set stores 0, while Unity in constant mode uses constant.
            /// </summary>
            public MinMaxCurve startLifetime { get { return new MinMaxCurve { constant = ps.startLifetimeMax, constantMax = ps.startLifetimeMax }; } set { ps.startLifetimeMax = value.constantMax; } }
            public int maxParticles { get { return ps.maxParticles; } set { ps.maxParticles = value; } }
        }
        /// <summary>A view on the system's emission settings, written through to it as in Unity.</summary>
        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public float rateOverDistanceMultiplier { get { return ps.rateOverDistanceMultiplier; } set { ps.rateOverDistanceMultiplier = value; } }
        }
        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public bool isPlaying { get; private set; }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { isPlaying = true; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.isPlaying = true; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { isPlaying = false; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.isPlaying = false; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        /// <summary>
        /// This overload adds the whole force to the velocity, as an impulse does, while Unity
        /// applies it in Force mode, scaled by the fixed time step over the mass.
        /// </summary>
        public void AddForce(Vector2 force) { velocity += force; }
        public void AddForce(Vector2 force, ForceMode2D mode) { velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime; }
        /// <summary>
        /// Likewise, the whole torque is added at once, while Unity applies it in Force mode over
        /// the fixed time step.
        /// </summary>
        public void AddTorque(float torque) { angularVelocity += torque; }
        public void AddTorque(float torque, ForceMode2D mode) { angularVelocity += mode == ForceMode2D.Impulse ? torque : torque * Time.fixedDeltaTime; }
    }

    /// <summary>A body's mass is 1 here, so an impulse adds to the velocity as it is.</summary>
    public enum ForceMode2D { Force, Impulse }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public struct ContactPoint2D { public Vector2 point { get; set; } }
    /// <summary>What OnCollisionEnter2D receives (nothing is simulated: callers fill it in).</summary>
    public class Collision2D
    {
        public GameObject gameObject { get; set; }
        public Collider2D collider { get; set; }
        public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
        public Transform transform { get { return gameObject.transform; } }
    }
    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }
    public class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }

    public class LineRenderer : Renderer
    {
        public float widthMultiplier { get; set; } = 1f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        Vector3[] positions = new Vector3[0];
        public int positionCount { get { return positions.Length; } set { System.Array.Resize(ref positions, value); } }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// This returns the first Camera found, without the MainCamera tag check that Unity uses to
        /// pick this camera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
        public float orthographicSize { get; set; } = 5f;
        /// <summary>Orthographic: the screen's height spans twice orthographicSize around the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2f * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            // Camera rotation is ignored and z is passed through as given, while Unity treats z as
            // the distance in front of the camera.
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, p.z);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    /// <summary>
    /// Casts against the live colliders: each counts as a circle round its object (a box by half its
    /// larger side), scaled by the object; a cast sweeps its circle (a ray: none) along the line.
    /// </summary>
    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return Nearest(Cast(origin, 0f, direction, distance, layerMask));
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            return Nearest(Cast(origin, radius, direction, distance, layerMask));
        }

        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            // The angle is ignored, since the box is cast as a circle.
            return Cast(origin, Mathf.Max(size.x, size.y) / 2f, direction, distance, layerMask).ToArray();
        }

        static RaycastHit2D Nearest(List<RaycastHit2D> hits)
        {
            RaycastHit2D best = new RaycastHit2D();
            foreach (RaycastHit2D h in hits) if (best.collider == null || h.distance < best.distance) best = h;
            return best;
        }

        static List<RaycastHit2D> Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 dir = direction.normalized;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
                Vector3 s = c.transform.lossyScale;
                float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
                float r = scale * (c is CircleCollider2D circle ? circle.radius : c is BoxCollider2D box ? Mathf.Max(box.size.x, box.size.y) / 2f : 0.5f);
                Vector2 center = c.transform.position;
                float along = Mathf.Clamp(Vector2.Dot(center - origin, dir), 0f, distance);
                Vector2 closest = origin + dir * along;
                if ((center - closest).magnitude > r + radius) continue;
                // The point is the spot on the cast line nearest the collider's centre, not where
                // the cast first touches it as in Unity. For example, a ray of length 10 from
                // (0,0) to the right, against a circle of radius 1 at (5,0), gives distance 5 and
                // point (5,0) here, where Unity gives 4 and (4,0).
                hits.Add(new RaycastHit2D { collider = c, point = closest, distance = along });
            }
            return hits;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}
