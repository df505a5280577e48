// Stand-in for the Unity engine's camera and physics: an orthographic camera (one world unit a
// pixel, the camera at the screen's centre) and rays against box colliders.
using System;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Camera : Behaviour
    {
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Ray { origin = new Vector3(p.x + position.x - Screen.width / 2f, p.y + position.y - Screen.height / 2f, p.z), direction = new Vector3(0, 0, 1) };
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(position.x - p.x + Screen.width / 2f, position.y - p.y + Screen.height / 2f, position.z - p.z);
        }
    }

    public static class Physics
    {
        // The nearest active box collider that the ray crosses within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (Component c in Engine.liveComponents())
            {
                BoxCollider box = c as BoxCollider;
                if (box == null) continue;
                Vector3 scale = box.transform.lossyScale;
                // The transform's rotation is ignored, so the box stays aligned to the world axes;
                // Unity tests the rotated box.
                Vector3 centre = box.transform.position + Vector3.Scale(box.center, scale);
                Vector3 half = Vector3.Scale(box.size, scale) / 2f;
                // Since enter starts at 0, a box holding the origin is hit at the origin; a Unity
                // ray misses colliders it starts inside.
                float enter = 0, leave = maxDistance;
                for (int axis = 0; axis < 3 && enter <= leave; axis++)
                {
                    float o = axis == 0 ? ray.origin.x : axis == 1 ? ray.origin.y : ray.origin.z;
                    float d = axis == 0 ? ray.direction.x : axis == 1 ? ray.direction.y : ray.direction.z;
                    float cc = axis == 0 ? centre.x : axis == 1 ? centre.y : centre.z;
                    float h = Math.Abs(axis == 0 ? half.x : axis == 1 ? half.y : half.z);
                    if (Math.Abs(d) < 1e-6f)
                    {
                        if (o < cc - h || o > cc + h) enter = float.MaxValue;
                        continue;
                    }
                    float t1 = (cc - h - o) / d, t2 = (cc + h - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    leave = Math.Min(leave, Math.Max(t1, t2));
                }
                if (enter <= leave && enter <= nearest)
                {
                    nearest = enter;
                    hitInfo.collider = box;
                    hitInfo.point = ray.origin + ray.direction * enter;
                }
            }
            return hitInfo.collider != null;
        }
    }
}
