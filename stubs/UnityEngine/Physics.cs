// Stand-in for the Unity engine (not the engine itself): box colliders, raycasts and the
// orthographic camera.
using System;

namespace UnityEngine
{
    // A 3D box around the transform's position.
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = Vector3.one;
    }

    public class Collider2D : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Rigidbody2D : Component
    {
        // Moves x and y, keeps z.
        public void MovePosition(Vector2 position)
        {
            // The position is set at once in this stub, whereas Unity applies MovePosition during
            // the next physics step.
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        // The nearest enabled 3D collider that the ray passes through.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            float best = float.MaxValue;
            foreach (Collider c in Engine.LiveComponents<Collider>())
            {
                Vector3 center = c.transform.position;
                // near starts at 0, so a ray whose origin lies inside a box hits it in this stub,
                // whereas Unity's Raycast does not detect colliders that contain its origin.
                float near = 0, far = float.MaxValue;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float min = center[i] - c.size[i] / 2, max = center[i] + c.size[i] / 2;
                    if (Math.Abs(ray.direction[i]) < 1e-9f)
                    {
                        if (ray.origin[i] < min || ray.origin[i] > max)
                        {
                            far = -1;
                        }
                        continue;
                    }
                    float t1 = (min - ray.origin[i]) / ray.direction[i], t2 = (max - ray.origin[i]) / ray.direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (c.enabled && near <= far && near < best)
                {
                    best = near;
                    hit.collider = c;
                }
            }
            return hit.collider != null;
        }
    }

    // Orthographic, on a fixed screen of 800 x 600 pixels.
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public int pixelWidth
        {
            get { return 800; }
        }

        public int pixelHeight
        {
            get { return 600; }
        }

        // The camera on the object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.LiveComponents<Camera>())
                {
                    if (c.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        float UnitsPerPixel
        {
            get { return 2 * orthographicSize / pixelHeight; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * UnitsPerPixel, c.y + (p.y - pixelHeight / 2f) * UnitsPerPixel, c.z + p.z);
        }

        // Host: the screen point of a world position.
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / UnitsPerPixel + pixelWidth / 2f, (w.y - c.y) / UnitsPerPixel + pixelHeight / 2f, w.z - c.z);
        }

        // A ray along +z through the screen point.
        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1));
        }
    }
}
