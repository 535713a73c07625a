// Stand-in for UnityEngine's Transform and RectTransform: a real hierarchy with local and world placement.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        [NonSerialized] internal Transform par;
        [NonSerialized] internal List<Transform> kids = new();

        internal Transform Root => par is null ? this : par.Root;
        internal void Attach(Transform p) { par?.kids.Remove(this); par = p; p?.kids.Add(this); }
        internal RectTransform ToRect()
        {
            if (this is RectTransform rt) return rt;
            var r = new RectTransform { localPosition = localPosition, localRotation = localRotation, localScale = localScale, par = par, kids = kids };
            r.gameObject = gameObject;
            if (par is not null) par.kids[par.kids.IndexOf(this)] = r;
            foreach (var k in kids) k.par = r;
            gameObject.comps[gameObject.comps.IndexOf(this)] = r;
            return r;
        }

        public Transform parent { get => par; set => SetParent(value); }
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            Attach(p);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var s = p is null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ws.x / s.x, ws.y / s.y, ws.z / s.z);
            }
            GameObject.Refresh(gameObject);
        }
        public int childCount => kids.Count;
        public Transform GetChild(int i) => kids[i];
        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
        public int GetSiblingIndex() => par?.kids.IndexOf(this) ?? 0;
        public void SetSiblingIndex(int i)
        {
            if (par is null) return;
            par.kids.Remove(this);
            par.kids.Insert(Math.Clamp(i, 0, par.kids.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public Transform Find(string path)
        {
            var t = this;
            foreach (var n in path.Split('/'))
                if ((t = t.kids.Find(k => k.name == n)) is null) return null;
            return t;
        }

        public Vector3 position
        {
            get => par is null ? localPosition : par.TransformPoint(localPosition);
            set => localPosition = par is null ? value : par.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => par is null ? localRotation : par.rotation * localRotation;
            set => localRotation = par is null ? value : Quaternion.Inverse(par.rotation) * value;
        }
        public Vector3 lossyScale => par is null ? localScale : Vector3.Scale(par.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;
        /// <summary>
        /// Built from lossyScale, so skew from a rotated, non-uniformly scaled parent is lost;
        /// Unity's matrix keeps it.
        /// </summary>
        public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);
        public Vector3 TransformPoint(Vector3 p)
        {
            var l = localPosition + localRotation * Vector3.Scale(localScale, p);
            return par is null ? l : par.TransformPoint(l);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(localRotation) * ((par is null ? p : par.InverseTransformPoint(p)) - localPosition);
            return new Vector3(l.x / localScale.x, l.y / localScale.y, l.z / localScale.z);
        }
        public void LookAt(Vector3 p) => LookAt(p, Vector3.up);
        public void LookAt(Vector3 p, Vector3 up) { var d = p - position; if (d.magnitude > 1e-6f) rotation = Quaternion.LookRotation(d, up); }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new(0.5f, 0.5f), anchorMax = new(0.5f, 0.5f), pivot = new(0.5f, 0.5f), sizeDelta = new(100, 100);
        public Rect rect
        {
            get
            {
                var p = (par as RectTransform)?.rect.size ?? Vector2.zero;
                float w = sizeDelta.x + p.x * (anchorMax.x - anchorMin.x), h = sizeDelta.y + p.y * (anchorMax.y - anchorMin.y);
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }
        // anchoredPosition is kept as localPosition's x/y here.
        public Vector2 offsetMax
        {
            get => (Vector2)localPosition + new Vector2(sizeDelta.x * (1 - pivot.x), sizeDelta.y * (1 - pivot.y));
            set
            {
                Vector2 min = (Vector2)localPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y);
                sizeDelta = value - min;
                var a = min + new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y);
                localPosition = new Vector3(a.x, a.y, localPosition.z);
            }
        }
    }
}
