// Stand-in for Unity's Transform and RectTransform: a hierarchy with positions. World position is
// the parent's position plus the local one (parents' rotation and scale are not applied).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        /// <summary>Angles in degrees, each read back in [0, 360).</summary>
        public Vector3 eulerAngles
        {
            get { Vector3 e = rotation.eulerAngles; return new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z)); }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        static float Wrap(float angle) { angle %= 360f; return angle < 0 ? angle + 360f : angle; }

        public void Rotate(float x, float y, float z) { eulerAngles = eulerAngles + new Vector3(x, y, z); }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentTransform is object) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent is object) newParent.children.Add(this);
            if (worldPositionStays) position = world;
            if (wasActive != gameObject.activeInHierarchy) Host.ActiveChanged(gameObject, !wasActive);
        }

        /// <summary>True for the parent itself and for any transform below it.</summary>
        public bool IsChildOf(Transform other)
        {
            for (Transform t = this; t is object; t = t.parentTransform) if (ReferenceEquals(t, other)) return true;
            return false;
        }
    }

    /// <summary>Every transform is a RectTransform; anchoredPosition is the local x and y.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
