// Stand-in for the editor's GUISceneManager: scenes in memory; a nested 3dp is a scene as a node.
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using UnityEngine;

namespace Common
{
    public enum SceneNodeType
    {
        Other,
        Nested3dp
    }
}

namespace GUISceneManager
{
    public delegate void SceneNodeDeletedEventHandle(string guid);

    public delegate void HierarchyChangedEventHandle(GameObject child, GameObject parent);

    public interface ISceneManager
    {
        string CreateSceneNode(string buildParam, Action<GameObject, string> createFinished);

        GameObject FindSceneNode(GameObject parent, string childGuid);

        string GetGuid(GameObject gameObject);

        void SetGameObjectOrder(GameObject go, int index);

        Camera FindCamera(string guid);

        void RemoveSceneNode(GameObject gameObject);

        bool IsBelongToNested3dp(GameObject gameObject);

        void SetHierarchy(GameObject parent, GameObject child, bool worldPositionStays = true);

        void HierarchyChanged(GameObject parent, GameObject child);

        event SceneNodeDeletedEventHandle SceneNodeDeleteEvent;

        event HierarchyChangedEventHandle HierarchyChangedEvent;

        Camera EditorCamera { get; set; }
    }

    public class SceneNodeDescriptor
    {
        public string Guid;

        public GameObject RealObject;

        public SceneDescriptor Scene;
    }

    public class SceneDescriptor : SceneNodeDescriptor
    {
        public List<SceneNodeDescriptor> Nodes { get; } = new List<SceneNodeDescriptor>();

        public SceneNodeDescriptor CreateSceneNode(string buildParam, SceneNodeType type,
            Action<SceneNodeDescriptor, bool> createFinished, GameObject parent, string guid, object userData)
        {
            var node = type == SceneNodeType.Nested3dp ? new SceneDescriptor() : new SceneNodeDescriptor();
            node.Guid = guid ?? System.Guid.NewGuid().ToString();
            node.RealObject = new GameObject { name = buildParam };
            node.RealObject.transform.SetParent((parent ?? RealObject).transform);
            node.Scene = this;
            Nodes.Add(node);
            createFinished?.Invoke(node, true);
            return node;
        }

        public SceneNodeDescriptor FindSceneNode(GameObject gameObject)
        {
            return Nodes.FirstOrDefault(node => node.RealObject == gameObject);
        }

        public void DeleteSceneNode(GameObject gameObject)
        {
            var node = FindSceneNode(gameObject);
            Nodes.Remove(node);
            SceneManager.Instance.SceneNodeDeleteEvent?.Invoke(node);
        }

        public void SetHierarchy(GameObject parent, GameObject child, bool worldPositionStays, bool recordUndo)
        {
            child.transform.SetParent(parent.transform);
        }
    }

    public class SceneManager
    {
        public static SceneManager Instance { get; } = new SceneManager();

        public SceneDescriptor DefaultScene => PackageInsts[0];

        public List<SceneDescriptor> PackageInsts { get; } =
            new List<SceneDescriptor> { new SceneDescriptor { RealObject = new GameObject { name = "DefaultScene" } } };

        public Action<SceneNodeDescriptor> SceneNodeDeleteEvent;

        public SceneNodeDescriptor FindSceneNode(GameObject gameObject)
        {
            return DefaultScene.FindSceneNode(gameObject);
        }

        public GameObject FindSceneNode(GameObject parent, string childGuid)
        {
            return DefaultScene.Nodes.FirstOrDefault(node =>
                node.Guid == childGuid && node.RealObject.transform.parent == parent?.transform)?.RealObject;
        }

        public void SetSetSiblingIndex(GameObject go, int index)
        {
            go.transform.SetSiblingIndex(index);
        }
    }
}
