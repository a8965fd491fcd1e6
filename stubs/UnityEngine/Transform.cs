// Stand-in for the Unity engine (not the engine): Transform hierarchy (local position, rotation, scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable {
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		Vector3 lpos;
		Quaternion lrot = Quaternion.identity;
		Vector3 lscale = Vector3.one;

		internal override void ResetForCopy (GameObject owner)
		{
			base.ResetForCopy(owner);
			parentT = null;
			children = new List<Transform>();
		}

		public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Quaternion localRotation { get { return lrot; } set { lrot = value; } }
		public Vector3 localScale { get { return lscale; } set { lscale = value; } }

		public Vector3 position {
			get { return parentT == null ? lpos : parentT.TransformPoint(lpos); }
			set { lpos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentT == null ? lrot : parentT.rotation * lrot; }
			set { lrot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Scales are multiplied straight down the chain; Unity's lossyScale also reflects rotated
		/// parents.
		/// </summary>
		public Vector3 lossyScale { get { return parentT == null ? lscale : Vector3.Scale(parentT.lossyScale, lscale); } }

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 v = lrot * Vector3.Scale(lscale, p) + lpos;
			return parentT == null ? v : parentT.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(lrot) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - lpos);
			return new Vector3(Div(v.x, lscale.x), Div(v.y, lscale.y), Div(v.z, lscale.z));
		}
		static float Div (float a, float b) { return b == 0 ? 0 : a / b; }

		public Transform root { get { return parentT == null ? this : parentT.root; } }

		// Reparenting keeps the world position, rotation and (roughly) scale, as Unity does.
		public Transform parent {
			get { return parentT; }
			set {
				if (value == parentT)
					return;
				for (Transform t = value; t != null; t = t.parentT)
					if (t == this)
						return;
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentT != null)
					parentT.children.Remove(this);
				parentT = value;
				if (value != null)
					value.children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				lscale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				go.Refresh();
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
		public IEnumerator GetEnumerator () { return children.ToArray().GetEnumerator(); }

		// Path of child names ("a/b"), direct children at each step, inactive ones included.
		public Transform Find (string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform ch in t.children)
					if (ch.name == part) {
						next = ch;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild (string name) { return Find(name); }

		public void Translate (Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate (Vector3 translation, Space relativeTo) { position += relativeTo == Space.Self ? rotation * translation : translation; }
		public void Translate (float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Rotate (Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
		public void Rotate (Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self)
				lrot = lrot * q;
			else
				rotation = q * rotation;
		}
	}
}
