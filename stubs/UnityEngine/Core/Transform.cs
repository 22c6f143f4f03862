// Stand-in for Unity's Transform and RectTransform (not Unity's code): the hierarchy and local-to-world position,
// rotation and scale; RectTransform keeps the layout values the UI code sets.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;

		public Transform parent { get => parentT; set => SetParent(value); }

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// Enumerates a copy of the children, so reparenting inside foreach skips none; Unity's
		/// enumerator walks the live children by index.
		/// </summary>
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public void SetParent(Transform p) => SetParent(p, true);

		// Moves this object under p (null: to the root of its scene); OnEnable/OnDisable follow a change of activity.
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentT))
				return;
			for (Transform t = p; t != null; t = t.parentT)
				if (t == this)
				{
					Debug.LogError("Cannot make " + name + " a child of itself or of its own children");
					return;
				}
			Vector3 wp = position, wscale = lossyScale;
			Quaternion wr = rotation;
			bool was = go.activeInHierarchy;
			World.Detach(go, out SceneManagement.SceneRecord scene);
			if (p != null)
			{
				parentT = p;
				p.children.Add(this);
			}
			else
				World.AddRoot(go, scene);
			World.version++;
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3(Div(wscale.x, ps.x), Div(wscale.y, ps.y), Div(wscale.z, ps.z));
			}
			if (was && !go.activeInHierarchy)
				World.Sleep(go);
			else if (!was && go.activeInHierarchy)
				World.Wake(go);
		}

		public Vector3 localPosition { get => lp; set => lp = value; }

		public Quaternion localRotation { get => lr; set => lr = value; }

		public Vector3 localScale { get => ls; set => ls = value; }

		public Vector3 position
		{
			get => parentT == null ? lp : parentT.TransformPoint(lp);
			set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentT == null ? lr : parentT.rotation * lr;
			set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}

		public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = lp + lr * Vector3.Scale(ls, point);
			return parentT == null ? p : parentT.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = Quaternion.Inverse(lr) * ((parentT == null ? point : parentT.InverseTransformPoint(point)) - lp);
			return new Vector3(Div(p.x, ls.x), Div(p.y, ls.y), Div(p.z, ls.z));
		}

		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 1e-10f)
				rotation = Quaternion.LookRotation(direction, worldUp);
		}

		public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);

		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		// AddComponent<RectTransform>() on an object with a plain Transform swaps it, keeping place and children.
		internal Transform Replace(Type type)
		{
			var t = (Transform)Copier.Create(type);
			t.go = go;
			t.parentT = parentT;
			t.children = children;
			t.lp = lp;
			t.lr = lr;
			t.ls = ls;
			foreach (Transform child in children)
				child.parentT = t;
			if (parentT != null)
				parentT.children[parentT.children.IndexOf(this)] = t;
			go.components[0] = t;
			destroyed = true;
			return t;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		// Unity's relations: offsetMin = anchoredPosition - sizeDelta * pivot, offsetMax = anchoredPosition + sizeDelta * (1 - pivot).
		public Vector2 offsetMin
		{
			get => new Vector2(anchoredPosition.x - sizeDelta.x * pivot.x, anchoredPosition.y - sizeDelta.y * pivot.y);
			set
			{
				Vector2 d = value - offsetMin;
				sizeDelta -= d;
				anchoredPosition += new Vector2(d.x * (1f - pivot.x), d.y * (1f - pivot.y));
			}
		}

		public Vector2 offsetMax
		{
			get => new Vector2(anchoredPosition.x + sizeDelta.x * (1f - pivot.x), anchoredPosition.y + sizeDelta.y * (1f - pivot.y));
			set
			{
				Vector2 d = value - offsetMax;
				sizeDelta += d;
				anchoredPosition += new Vector2(d.x * pivot.x, d.y * pivot.y);
			}
		}
	}
}
