// Stand-ins for Unity's physics: a Rigidbody integrates its velocity each fixed step; colliders,
// wheels and joints hold plain state. Nothing detects contacts: the host raises triggers and
// collisions (EngineHost.RaiseTrigger / RaiseCollision) as the physics engine would.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16,
        FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity, centerOfMass;
        public float mass = 1f, drag, angularDrag = 0.05f, maxAngularVelocity = 7f;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        Vector3 force, torque, linearVelocity;
        bool sleeping;

        /// A kinematic body is moved by its transform and reads no velocity; one set on it is kept
        /// for when it is let go.
        public Vector3 velocity { get { return isKinematic ? Vector3.zero : linearVelocity; } set { linearVelocity = value; } }

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            sleeping = false;
            if (mode == ForceMode.VelocityChange) velocity += f;
            else if (mode == ForceMode.Impulse) velocity += f / mass;
            else force += mode == ForceMode.Acceleration ? f * mass : f;
        }

        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) { sleeping = false; torque += t; }
        public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
        public void AddRelativeTorque(Vector3 t, ForceMode mode = ForceMode.Force) { AddTorque(transform.TransformDirection(t)); }
        /// A sleeping body stands still, whatever its wheels' torque, until a force or WakeUp wakes it.
        public void Sleep() { velocity = angularVelocity = Vector3.zero; sleeping = true; }
        public void WakeUp() { sleeping = false; }

        /// One fixed step: forces change the velocity, drag slows it, and the body moves by it.
        internal void Integrate(float dt)
        {
            if (isKinematic || sleeping) { force = torque = Vector3.zero; return; }
            // Its wheels on the ground push it along their heading by their motor torque and hold
            // it back by their brake torque, as the ground's grip would.
            float braking = 0f;
            foreach (WheelCollider wheel in GetComponentsInChildren<WheelCollider>())
            {
                if (!wheel.isGrounded || wheel.radius <= 0f || wheel.attachedRigidbody != this) continue;
                force += wheel.transform.forward * (wheel.motorTorque / wheel.radius);
                braking += wheel.brakeTorque / wheel.radius;
            }
            velocity += force / mass * dt;
            float along = Vector3.Dot(velocity, transform.forward);
            if (braking > 0f && along != 0f)
                velocity -= transform.forward * (along > 0f ? 1f : -1f) * Math.Min(Math.Abs(along), braking / mass * dt);
            angularVelocity += torque / mass * dt;
            force = torque = Vector3.zero;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) linearVelocity.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) linearVelocity.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) linearVelocity.z = 0;
            transform.position += velocity * dt;
            // A frozen axis does not turn; the body turns about the others.
            if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0;
            if (angularVelocity.sqrMagnitude > 0f)
                transform.rotation = Quaternion.Euler(angularVelocity * Mathf.Rad2Deg * dt) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent(); } }
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        Rigidbody GetComponentInParent()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.rigidbody != null) return t.rigidbody;
            return null;
        }
    }

    public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
    public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; }
    public class MeshCollider : Collider { public Mesh sharedMesh; public bool convex; }

    public struct JointSpring { public float spring, damper, targetPosition; }

    public struct WheelFrictionCurve { public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness; }

    public struct WheelHit { public Vector3 point, normal, forwardDir, sidewaysDir; public float force, forwardSlip, sidewaysSlip; public Collider collider; }

    /// A wheel on the ground: its rpm follows the speed of the body it belongs to.
    public class WheelCollider : Collider
    {
        public float radius = 0.5f, suspensionDistance = 0.1f, mass = 1f, motorTorque, brakeTorque, steerAngle;
        public JointSpring suspensionSpring;
        public WheelFrictionCurve forwardFriction, sidewaysFriction;
        public Vector3 center;

        /// On the ground unless its car has tipped over past 60 degrees.
        public bool isGrounded { get { return enabled && transform.up.y > 0.5f; } }

        public float rpm
        {
            get
            {
                Rigidbody body = attachedRigidbody;
                if (body == null || radius <= 0f) return 0f;
                float speed = Vector3.Dot(body.velocity, transform.forward);
                return speed / (2f * Mathf.PI * radius) * 60f;
            }
        }

        public bool GetGroundHit(out WheelHit hit)
        {
            // The ground is the active terrain's collider; with no terrain, the wheel stands on itself.
            Terrain ground = Terrain.activeTerrain;
            Collider groundCollider = ground != null ? ground.GetComponent<Collider>() : null;
            hit = new WheelHit { point = transform.position - transform.up * radius, normal = Vector3.up, forwardDir = transform.forward, sidewaysDir = transform.right,
                collider = groundCollider != null ? groundCollider : this };
            return isGrounded;
        }
    }

    public class Joint : Component { }
    public class CharacterJoint : Joint { }

    public struct ContactPoint { public Vector3 point, normal; public Collider thisCollider, otherCollider; }

    /// A contact raised by the host: one contact point, midway between the two objects.
    public class Collision
    {
        public Collision(GameObject self, GameObject other, Vector3 relativeVelocity)
        {
            gameObject = other;
            this.relativeVelocity = relativeVelocity;
            Vector3 between = other.transform.position - self.transform.position;
            contacts = new[] { new ContactPoint { point = self.transform.position + between * 0.5f, normal = between.sqrMagnitude > 0f ? -between.normalized : Vector3.up,
                thisCollider = self.GetComponentInChildren<Collider>(), otherCollider = collider } };
        }

        public GameObject gameObject { get; private set; }
        public Vector3 relativeVelocity { get; private set; }
        public ContactPoint[] contacts { get; private set; }
        public Collider collider { get { return gameObject.GetComponentInChildren<Collider>(); } }
    }

    public static class Physics
    {
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true) { }

        /// Nothing detects contacts here, so a ray meets nothing.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, distance);
        }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Car", "", "GUI" };   // the game's layers: 8 Car, 10 GUI

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }
}
