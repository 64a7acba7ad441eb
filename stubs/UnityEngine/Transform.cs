// Stand-in for UnityEngine.Transform: the hierarchy (parent, children, Find/FindChild that create missing
// children in the blank scene) and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentRaw;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPositionRaw, localScaleRaw = Vector3.one;
		internal Quaternion localRotationRaw = Quaternion.identity;

		internal Transform() { }

		internal void Attach(Transform p)
		{
			if (parentRaw is not null) parentRaw.children.Remove(this);
			parentRaw = p;
			if (p is not null) p.children.Add(this);
		}

		public Transform parent
		{
			get { return parentRaw; }
			set { SetParent(value, true); }
		}
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			Attach(p);
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			Vector3 ps = p is null ? Vector3.one : p.lossyScale;
			localScaleRaw = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Transform root { get { return parentRaw is null ? this : parentRaw.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Transform FindChild(string name) { return Find(name); }
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				t = t.children.Find(c => c.name == part) ?? GameObject.NewChild(t, part).transform;
			}
			return t;
		}

		// The host's look-up: no blank objects made.
		internal Transform FindExisting(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				t = t.children.Find(c => c.name == part);
				if (t is null) return null;
			}
			return t;
		}

		public Vector3 localPosition { get { return localPositionRaw; } set { localPositionRaw = value; } }
		public Quaternion localRotation { get { return localRotationRaw; } set { localRotationRaw = value; } }
		public Vector3 localScale { get { return localScaleRaw; } set { localScaleRaw = value; } }

		public Vector3 position
		{
			get { return parentRaw is null ? localPositionRaw : parentRaw.TransformPoint(localPositionRaw); }
			set { localPositionRaw = parentRaw is null ? value : parentRaw.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentRaw is null ? localRotationRaw : parentRaw.rotation * localRotationRaw; }
			set { localRotationRaw = parentRaw is null ? value : Quaternion.Inverse(parentRaw.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentRaw is null ? localScaleRaw : Vector3.Scale(parentRaw.lossyScale, localScaleRaw); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localRotationRaw * Vector3.Scale(localScaleRaw, p) + localPositionRaw;
			return parentRaw is null ? v : parentRaw.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(localRotationRaw) * ((parentRaw is null ? p : parentRaw.InverseTransformPoint(p)) - localPositionRaw);
			return new Vector3(Div0(v.x, localScaleRaw.x), Div0(v.y, localScaleRaw.y), Div0(v.z, localScaleRaw.z));
		}
		static float Div0(float a, float b) { return b == 0 ? 0 : a / b; }

		public void Rotate(Vector3 eulerAngles) { localRotationRaw = localRotationRaw * Quaternion.Euler(eulerAngles); }
	}
}
