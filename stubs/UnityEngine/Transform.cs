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

		internal Transform() { }

		internal void Attach(Transform p)
		{
			if (parentRaw is not null) parentRaw.children.Remove(this);
			parentRaw = p;
			if (p is not null) p.children.Add(this);
		}

		// The world position, rotation and scale stay.
		public Transform parent
		{
			get { return parentRaw; }
			set
			{
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				Attach(value);
				position = pos;
				rotation = rot;
				Vector3 ps = value is null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		internal Transform root { get { return parentRaw is null ? this : parentRaw.root; } }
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

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get { return parentRaw is null ? localPosition : parentRaw.TransformPoint(localPosition); }
			set { localPosition = parentRaw is null ? value : parentRaw.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentRaw is null ? localRotation : parentRaw.rotation * localRotation; }
			set { localRotation = parentRaw is null ? value : Quaternion.Inverse(parentRaw.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		Vector3 lossyScale { get { return parentRaw is null ? localScale : Vector3.Scale(parentRaw.lossyScale, localScale); } }

		Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parentRaw is null ? v : parentRaw.TransformPoint(v);
		}
		Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(localRotation) * ((parentRaw is null ? p : parentRaw.InverseTransformPoint(p)) - localPosition);
			return new Vector3(Div0(v.x, localScale.x), Div0(v.y, localScale.y), Div0(v.z, localScale.z));
		}
		static float Div0(float a, float b) { return b == 0 ? 0 : a / b; }

		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
	}
}
