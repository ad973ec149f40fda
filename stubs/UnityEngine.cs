// Stand-in for Unity's UnityEngine: only the members that the proxies call.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject
    {
        public string name { get; set; }

        public Transform transform { get; } = new Transform();
    }

    public class Transform
    {
        private readonly List<Transform> _children = new List<Transform>();

        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            parent?._children.Remove(this);
            parent = newParent;
            parent?._children.Add(this);
        }

        public int GetSiblingIndex()
        {
            return parent._children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            parent._children.Remove(this);
            parent._children.Insert(index, this);
        }
    }

    public class Camera
    {
        /// <summary>
        /// One fixed camera here; Unity's Camera.main finds the enabled camera tagged MainCamera,
        /// or gives null.
        /// </summary>
        public static Camera main { get; } = new Camera();
    }
}
