// Stand-in for Unity's engine: plain physics (Rigidbody, box Colliders, triggers, Raycast) and the Camera's fixed screen mapping.
namespace UnityEngine
{
    /// <summary>Moves by its velocity and gravity each physics step unless kinematic; torque and angular drag are taken, not simulated.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        bool kinematic;
        /// <summary>Becoming kinematic clears the velocity (a kinematic body has none of its own).</summary>
        public bool isKinematic
        {
            get => kinematic;
            set { kinematic = value; if (value) velocity = Vector3.zero; }
        }
        public float angularDrag { get; set; } = 0.05f;

        public void AddTorque(Vector3 torque) { }
        public void AddTorque(float x, float y, float z) => AddTorque(new Vector3(x, y, z));

        internal void Integrate(float dt)
        {
            if (useGravity) velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
        }
    }

    /// <summary>An axis-aligned box: centre = transform.position, extent = size (set by the scene; scale is not applied).</summary>
    public class Collider : Component
    {
        public bool isTrigger { get; set; }
        public Vector3 size = Vector3.one;

        public Bounds bounds => new Bounds(transform.position, size);
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; (object)t != null; t = t.parentT)
                    if (t.go.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        /// <summary>The nearest collider (triggers too) on the ray, on an active object.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Engine.Raycast(ray, out hitInfo);
    }

    /// <summary>One fixed mapping: the 1280 x 720 screen shows 64 x 36 world units around the camera's position
    /// (world = camera.xy + (screen - centre) / PixelsPerUnit; a screen point's z is the distance in front of the camera).</summary>
    public class Camera : Behaviour
    {
        public const float PixelsPerUnit = 20f;

        public float aspect { get; set; } = 16f / 9f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var g in Engine.objects)
                    if (!g.destroyed && g.wasActive && g.tag == "MainCamera" && g.activeInHierarchy)
                        foreach (var c in g.components)
                            if (c is Camera cam && cam.enabled) return cam;
                return null;
            }
        }
        [System.Obsolete("use Camera.main instead.")]
        public static Camera mainCamera => main;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) / PixelsPerUnit, c.y + (p.y - Screen.height / 2f) / PixelsPerUnit, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) * PixelsPerUnit + Screen.width / 2f, (w.y - c.y) * PixelsPerUnit + Screen.height / 2f, w.z - c.z);
        }
        /// <summary>From the screen point's world position at the camera's z, straight ahead (+z).</summary>
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), Vector3.forward);
    }
}
