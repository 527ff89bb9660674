// Stand-in for Unity's physics, renderers, UI text and the standard first-person controller: only
// what the game's scripts call. Rays hit box colliders turned with their transform.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal, Ignore, Collide
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal Vector3 worldCenter => transform.position + transform.rotation * center;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
        public Vector3 normal;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Raycast(origin, direction, out _, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        }

        // The nearest enabled box of an active object on a layer of the mask; a box that the ray
        // starts in is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = default;
            float nearest = maxDistance;
            direction = direction.normalized;
            foreach (GameObject g in GameObject.all.Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0))
            {
                foreach (BoxCollider c in g.components.OfType<BoxCollider>())
                {
                    if (!c.enabled || c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore)
                    {
                        continue;
                    }
                    Quaternion inverse = Quaternion.Inverse(c.transform.rotation);
                    Vector3 o = inverse * (origin - c.worldCenter), d = inverse * direction;
                    float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                    int axis = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        float half = c.size[i] / 2;
                        if (Math.Abs(d[i]) < 1e-7f)
                        {
                            exit = Math.Abs(o[i]) > half ? float.NegativeInfinity : exit;
                            continue;
                        }
                        float a = (-half - o[i]) / d[i], b = (half - o[i]) / d[i];
                        if (Math.Min(a, b) > enter)
                        {
                            enter = Math.Min(a, b);
                            axis = i;
                        }
                        exit = Math.Min(exit, Math.Max(a, b));
                    }
                    if (enter >= 0 && enter <= exit && enter <= nearest)
                    {
                        nearest = enter;
                        Vector3 n = new Vector3(axis == 0 ? 1 : 0, axis == 1 ? 1 : 0, axis == 2 ? 1 : 0) * -Math.Sign(d[axis]);
                        hitInfo = new RaycastHit { transform = c.transform, point = origin + direction * enter, normal = c.transform.rotation * n };
                    }
                }
            }
            return hitInfo.transform != null;
        }
    }

    public class LineRenderer : Component
    {
        List<Vector3> positions = new List<Vector3>();

        public int positionCount
        {
            get => positions.Count;
            set
            {
                positions = positions.Take(value).ToList();
                positions.AddRange(new Vector3[value - positions.Count]);
            }
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Material
    {
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    // Unity's standard first-person controller: a plain component here, it does not walk.
    public class RigidbodyFirstPersonController : UnityEngine.MonoBehaviour
    {
    }
}
