/*
 * Implements ISceneManager by forwarding to SceneManager.Instance and its default scene, so
 * callers work with GameObjects and Guid strings rather than node descriptors. Most methods reject
 * null GameObject arguments with ArgumentNullException before looking up the owning node.
 * SetHierarchy reparents through the parent's scene and then calls HierarchyChanged, which raises
 * HierarchyChangedEvent with the child first. Deletion notices are relayed lazily: subscribing to
 * SceneNodeDeleteEvent hooks the singleton's event and forwards only each deleted node's Guid.
 */
using System;
using Autofac;
using Common;
using GUISceneManager;
using UnityEngine;

namespace Proxy3DP
{
    // ReSharper disable once ClassNeverInstantiated.Global
    [Register(Singleton = true)]
    public class SceneManagerProxy : ISceneManager
    {
        #region ISceneManager 成员

        /// <summary>
        /// 在场景中创建固有的sceneNode
        /// </summary>
        /// <param name="buildParam"></param>
        /// <param name="createFinished"></param>
        /// <returns></returns>
        public string CreateSceneNode(string buildParam, Action<GameObject, string> createFinished)
        {
            // A null or empty buildParam is rejected before any node is created.
            if (String.IsNullOrEmpty(buildParam)) throw new NullReferenceException("buildParam");
            // The Guid is returned at once; createFinished later receives the node's real
            // GameObject and that same Guid, whatever the success flag says.
            return SceneManager.Instance.DefaultScene.CreateSceneNode(buildParam, SceneNodeType.Other,
                (node, success) => { createFinished(node.RealObject, node.Guid); }, null, null, null).Guid;
        }

        public GameObject FindSceneNode(GameObject parent, string childGuid)
        {
            return SceneManager.Instance.FindSceneNode(parent, childGuid);
        }

        /// <summary>
        /// 查找对象的Guid
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        public string GetGuid(GameObject gameObject)
        {
            if (gameObject == null) throw new ArgumentNullException("gameObject");
            // Looks up the descriptor that owns the GameObject and returns that descriptor's Guid.
            var node = SceneManager.Instance.FindSceneNode(gameObject);
            return node.Guid;
        }

        /// <summary>
        /// 设置当前GameObject的排序位置（相当于设置transform.SetSiblingIndex）
        /// </summary>
        /// <param name="go"></param>
        /// <param name="index"></param>
        public void SetGameObjectOrder(GameObject go, int index)
        {
            if (go == null) throw new ArgumentNullException("go");
            SceneManager.Instance.SetSetSiblingIndex(go, index);
        }

        /// <summary>
        /// 根据Guid查找对应的相机
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public Camera FindCamera(string guid)
        {
            // The guid argument is ignored, and the main camera is always returned.
            return Camera.main;
        }

        public void RemoveSceneNode(GameObject gameObject)
        {
            if (gameObject == null) throw new ArgumentNullException("gameObject");
            var node = SceneManager.Instance.FindSceneNode(gameObject);
            // Deletion goes through the scene that owns the node, not through the default scene.
            node.Scene.DeleteSceneNode(gameObject);
        }

        /// <summary>
        /// 该对象是否属于嵌套的3dp
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        public bool IsBelongToNested3dp(GameObject gameObject)
        {
            if (gameObject == null) throw new ArgumentNullException("gameObject");
            // Only the first package instance is searched, and a result that is a SceneDescriptor
            // marks the object as nested.
            return SceneManager.Instance.PackageInsts[0].FindSceneNode(gameObject) is SceneDescriptor;
        }

        /// <summary>
        /// 设立父子关系
        /// </summary>
        /// <param name="parent">父对象</param>
        /// <param name="child">子对象</param>
        /// <param name="worldPositionStays">keep world space position, rotation, and scale values</param>
        public void SetHierarchy(GameObject parent, GameObject child, bool worldPositionStays = true)
        {
            if (parent == null) throw new ArgumentNullException("parent");
            if (child == null) throw new ArgumentNullException("child");

            SceneNodeDescriptor node = SceneManager.Instance.FindSceneNode(parent);
            // Reparenting is done by the scene that owns the parent, and worldPositionStays is
            // passed through unchanged.
            node.Scene.SetHierarchy(parent, child, worldPositionStays, true);

            HierarchyChanged(parent, child);
        }

        /// <summary>
        /// 更新父子关系，以使相关的工具状态正常
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        public void HierarchyChanged(GameObject parent, GameObject child)
        {
            if (parent == null) throw new ArgumentNullException("parent");
            if (child == null) throw new ArgumentNullException("child");
            // The arguments are swapped here, so handlers receive the child first and then the
            // parent.
            HierarchyChangedEvent?.Invoke(child, parent);
        }

        private event SceneNodeDeletedEventHandle _sceneNodeDeleteEvent;

        public event SceneNodeDeletedEventHandle SceneNodeDeleteEvent
        {
            add
            {
                // Removing before adding keeps a single OnSceneNodeEventHandler subscription on
                // the singleton, however many times add runs. Remove only detaches the local
                // handler; the singleton subscription stays.
                SceneManager.Instance.SceneNodeDeleteEvent -= OnSceneNodeEventHandler;
                SceneManager.Instance.SceneNodeDeleteEvent += OnSceneNodeEventHandler;
                _sceneNodeDeleteEvent += value;
            }
            remove { _sceneNodeDeleteEvent -= value; }
        }

        private void OnSceneNodeEventHandler(SceneNodeDescriptor node)
        {
            // Subscribers receive only the deleted node's Guid, not the descriptor.
            _sceneNodeDeleteEvent?.Invoke(node.Guid);
        }

        public event HierarchyChangedEventHandle HierarchyChangedEvent;


        public Camera EditorCamera
        {
            // Falls back to Camera.main until a camera is set. Unity's overloaded != also treats a
            // destroyed camera as null, so the fallback applies then too.
            get { return _camera != null ? _camera : Camera.main; }
            set { _camera = value; }
        }

        #endregion

        private Camera _camera;
    }
}
