// Stand-in for Unity's Transform and RectTransform: local position, rotation (Euler in Z, X, Y order) and scale in a hierarchy.
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal N.Quaternion rot = N.Quaternion.Identity;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        static N.Vector3 V(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        static Vector3 V(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

        N.Matrix4x4 World
        {
            get
            {
                var m = N.Matrix4x4.CreateScale(V(localScale)) * N.Matrix4x4.CreateFromQuaternion(rot) * N.Matrix4x4.CreateTranslation(V(localPosition));
                return _parent == null ? m : m * _parent.World;
            }
        }

        N.Quaternion WorldRot => _parent == null ? rot : _parent.WorldRot * rot;

        public Vector3 position
        {
            get => V(World.Translation);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Vector3 forward => V(N.Vector3.Transform(N.Vector3.UnitZ, WorldRot));

        public Vector3 localEulerAngles
        {
            get
            {
                // From the rotated axes: forward gives x and y, right and up give z; at x = ±90 z is 0.
                var f = N.Vector3.Transform(N.Vector3.UnitZ, rot);
                var r = N.Vector3.Transform(N.Vector3.UnitX, rot);
                var u = N.Vector3.Transform(N.Vector3.UnitY, rot);
                var c = System.MathF.Sqrt(f.X * f.X + f.Z * f.Z);
                var x = System.MathF.Atan2(-f.Y, c);
                return c < 1e-4f
                    ? new Vector3(Degrees(x), Degrees(System.MathF.Atan2(-r.Z, r.X)), 0)
                    : new Vector3(Degrees(x), Degrees(System.MathF.Atan2(f.X, f.Z)), Degrees(System.MathF.Atan2(r.Y, u.Y)));
            }
            set => rot = Euler(value);
        }

        static float Degrees(float radians) => (radians * Mathf.Rad2Deg % 360 + 360) % 360;
        static N.Quaternion Euler(Vector3 e) => N.Quaternion.CreateFromYawPitchRoll(e.y * Mathf.Deg2Rad, e.x * Mathf.Deg2Rad, e.z * Mathf.Deg2Rad);

        public Vector3 TransformPoint(Vector3 p) => V(N.Vector3.Transform(V(p), World));

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            N.Matrix4x4.Invert(World, out var inverse);
            return V(N.Vector3.Transform(V(p), inverse));
        }

        public void Rotate(float x, float y, float z) => rot = rot * Euler(new Vector3(x, y, z));

        public void LookAt(Transform target)
        {
            var f = N.Vector3.Normalize(V(target.position - position));
            var r = N.Vector3.Normalize(N.Vector3.Cross(N.Vector3.UnitY, f));
            var u = N.Vector3.Cross(f, r);
            var look = N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1));
            rot = _parent == null ? look : N.Quaternion.Inverse(_parent.WorldRot) * look;
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var was = gameObject.activeInHierarchy;
            var world = World;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                if (p != null)
                {
                    N.Matrix4x4.Invert(p.World, out var inverse);
                    world *= inverse;
                }
                N.Matrix4x4.Decompose(world, out var s, out rot, out var t);
                localScale = V(s);
                localPosition = V(t);
            }
            Engine.Changed(gameObject, was);
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t?.children.Find(c => c.name == part);
            }
            return t;
        }


        public void SetSiblingIndex(int index)
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(Mathf.Clamp(index, 0, _parent.children.Count), this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        // Anchors are taken as centred on the parent, so the anchored position is the local one.
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
