// Stand-in for the Unity engine: box colliders as axis-aligned boxes, ray casts and overlap queries,
// and a rigidbody that only moves.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal static readonly List<Collider> todos = new List<Collider>();

        public bool enabled = true;

        internal virtual void Caixa(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void Caixa(out Vector3 min, out Vector3 max)
        {
            // Only the center follows the transform's rotation. The box keeps world-aligned axes
            // and an unscaled size, whereas a Unity box collider turns and scales with its
            // transform.
            Vector3 c = transform.TransformPoint(center);
            min = c - size * 0.5f;
            max = c + size * 0.5f;
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// The position is set at once, whereas Unity applies MovePosition during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        public const int AllLayers = ~0;
        public const int DefaultRaycastLayers = ~(1 << 2);

        static IEnumerable<Collider> Ativos(int mascara) => Collider.todos.Where(c =>
            c.enabled && !c.destruido && c.gameObject.activeInHierarchy && (mascara & (1 << c.gameObject.layer)) != 0).ToArray();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        // The nearest box the ray enters within maxDistance; a box holding the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            if (d.sqrMagnitude == 0f) return false;
            float melhor = maxDistance;
            bool achou = false;
            foreach (var c in Ativos(layerMask))
            {
                c.Caixa(out Vector3 min, out Vector3 max);
                if (Dentro(origin, min, max) || !Entrada(origin, d, min, max, out float t) || t > melhor) continue;
                melhor = t;
                achou = true;
                hitInfo = new RaycastHit { collider = c };
            }
            return achou;
        }

        static bool Dentro(Vector3 p, Vector3 min, Vector3 max) =>
            p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;

        static bool Entrada(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t)
        {
            float tmin = 0f, tmax = float.MaxValue;
            t = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (MathF.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = MathF.Max(tmin, t1);
                tmax = MathF.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            t = tmin;
            return true;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
            Ativos(layerMask).Where(c =>
            {
                c.Caixa(out Vector3 min, out Vector3 max);
                var perto = new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
                return (perto - position).sqrMagnitude <= radius * radius;
            }).ToArray();

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) =>
            Ativos(AllLayers).Where(c =>
            {
                c.Caixa(out Vector3 min, out Vector3 max);
                return min.x <= center.x + halfExtents.x && max.x >= center.x - halfExtents.x
                    && min.y <= center.y + halfExtents.y && max.y >= center.y - halfExtents.y
                    && min.z <= center.z + halfExtents.z && max.z >= center.z - halfExtents.z;
            }).ToArray();
    }
}
