// A stand-in for the Unity engine, which can't be had here: vectors, sphere colliders, a camera that
// looks straight down, and the raycast that a tap makes.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt(Dot(a - b, a - b));
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    // A sphere. A trigger hears of what overlaps it through OnTriggerStay, and no ray hits it.
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;

        internal bool Overlaps(Collider other) => Vector3.Distance(transform.position, other.transform.position) < radius + other.radius;
    }

    // Looks straight down: a screen point lies pixelsPerUnit pixels a unit from the camera's x and z.
    public class Camera : Behaviour
    {
        public float pixelsPerUnit = 100;

        public static Camera main => Engine.Live<Camera>().FirstOrDefault();

        public Ray ScreenPointToRay(Vector3 position) =>
            new(transform.position + new Vector3(position.x / pixelsPerUnit, 0, position.y / pixelsPerUnit), new Vector3(0, -1, 0));
    }

    public static class Physics
    {
        // The nearest active collider that the ray enters within maxDistance; triggers are left out.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            foreach (var collider in Engine.Live<Collider>().Where(c => !c.isTrigger))
            {
                var toCentre = collider.transform.position - ray.origin;
                var along = Vector3.Dot(toCentre, ray.direction);
                var aside = Vector3.Dot(toCentre, toCentre) - along * along;
                if (aside > collider.radius * collider.radius)
                    continue;
                var distance = along - MathF.Sqrt(collider.radius * collider.radius - aside);
                if (distance >= 0 && distance <= maxDistance && (hitInfo.collider == null || distance < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = collider, distance = distance };
            }
            return hitInfo.collider != null;
        }
    }
}
