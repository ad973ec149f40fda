/*
 * Resolves the settings, resource-factory and scene-manager services that the [Register] classes
 * in SceneManagerProxy's assembly provide, prints the switches and logs the parse-error,
 * node-deleted and hierarchy-changed events. Each command-line path is added to the resource
 * factory and looked up by identifier and as a sprite once the add callback gives its identifier.
 * Each path also gets a scene node named after the file under the "Files" root. The run ends by
 * comparing cameras with Camera.main and removing the root.
 */
using System;
using System.IO;
using Autofac;
using GUISceneManager;
using NAssetsDatabase;
using NAssetsDatabase.NAssetsBinder;
using UICommon.Proxy;
using UnityEngine;

namespace Proxy3DP.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var container = new ContainerBuilder().RegisterMarkedTypes(typeof(SceneManagerProxy).Assembly).Build();
            var settings = container.Resolve<IFunctionSettingProxy>();
            var resources = container.Resolve<INdrResourceFactory>();
            var scenes = container.Resolve<ISceneManager>();
            Console.WriteLine($"switches: {settings.IsUse3DpOperationPanel} {settings.IsLocalAssetsBindingEnable} {settings.IsUseUnityNativeSkin}");
            resources.OnAssetParseErrorHandler += (description, error) => Console.WriteLine($"parse error: {error}");
            scenes.SceneNodeDeleteEvent += guid => Console.WriteLine($"deleted {guid}");
            scenes.HierarchyChangedEvent += (child, parent) => Console.WriteLine($"{child.name} under {parent.name}");

            // Filled by the creation callback; it stays null unless that callback runs before
            // CreateSceneNode returns, and SetHierarchy below reads it.
            GameObject root = null;
            var rootGuid = scenes.CreateSceneNode("Files", (go, guid) => root = go);
            foreach (var file in args)
            {
                resources.Add(file, (identifier, message) =>
                {
                    resources.Get(identifier, (id, path, error) => Console.WriteLine($"{id}: {path}"), null);
                    resources.Get(new AssetSprite { PackIdentifier = identifier }, (id, path, error) => Console.WriteLine($"sprite: {path}"));
                });
                GameObject node = null;
                var guid = scenes.CreateSceneNode(Path.GetFileName(file), (go, id) => node = go);
                scenes.SetHierarchy(root, node);
                scenes.SetGameObjectOrder(node, 0);
                Console.WriteLine($"{scenes.FindSceneNode(root, guid).name} {scenes.GetGuid(node)}: order {node.transform.GetSiblingIndex()}, nested 3dp {scenes.IsBelongToNested3dp(node)}");
            }

            Console.WriteLine($"cameras are main: {scenes.FindCamera(rootGuid) == Camera.main} {scenes.EditorCamera == Camera.main}");
            scenes.RemoveSceneNode(root);
        }
    }
}
