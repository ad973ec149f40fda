/*
 * Checks, with xUnit, the services that the [Register] classes in SceneManagerProxy's assembly
 * provide. Resources and Scenes resolve again on every access, so a handler added through one
 * access and a call made through another meet only if the class is a singleton. Cache writes a
 * temp file whose text is its own name and returns the identifier the resource factory hands back,
 * and Create returns the GameObject of a new scene node.
 */
using System;
using System.IO;
using Autofac;
using GUISceneManager;
using NAssetsDatabase;
using NAssetsDatabase.NAssetsBinder;
using UICommon.Proxy;
using UnityEngine;
using Xunit;

namespace Proxy3DP.Tests
{
    public class ProxyTests
    {
        /// <summary>
        /// xUnit builds a new ProxyTests for each test, so every test starts with its own container
        /// and its own singletons.
        /// </summary>
        private readonly IContainer _container = new ContainerBuilder().RegisterMarkedTypes(typeof(SceneManagerProxy).Assembly).Build();

        private INdrResourceFactory Resources => _container.Resolve<INdrResourceFactory>();

        private ISceneManager Scenes => _container.Resolve<ISceneManager>();

        private string Cache(string fileName)
        {
            var file = Path.Combine(Directory.CreateTempSubdirectory().FullName, fileName);
            File.WriteAllText(file, fileName);
            string identifier = null;
            // The identifier is captured only if Add calls its handler before returning; otherwise
            // Cache returns null.
            Resources.Add(file, (id, message) => identifier = id);
            return identifier;
        }

        private GameObject Create(string name)
        {
            GameObject created = null;
            Scenes.CreateSceneNode(name, (go, guid) => created = go);
            return created;
        }

        [Fact]
        public void Switches_AreOneInstancePerContainer()
        {
            var settings = _container.Resolve<IFunctionSettingProxy>();
            Assert.Same(settings, _container.Resolve<IFunctionSettingProxy>());
        }

        [Fact]
        public void Add_ThenGetByIdentifier_GivesCachedCopy()
        {
            string path = null;
            Resources.Get(Cache("a.png"), (id, localPath, error) => path = localPath, null);
            // The cached copy must keep the text Cache wrote, so reading it gives back "a.png".
            Assert.Equal("a.png", File.ReadAllText(path));
        }

        [Theory]
        [InlineData(typeof(AssetObject), "a.assetbundle", null)]
        [InlineData(typeof(AssetObject), "a.png", "AssetBundle")]
        [InlineData(typeof(AssetSprite), "a.JPG", null)]
        [InlineData(typeof(AssetSprite), "a.mp3", "原图")]
        [InlineData(typeof(AssetAudio), "a.png", "mp3")]
        [InlineData(typeof(AssetVedio), "a.mp3", "mp4")]
        [InlineData(typeof(AssetSprite), null, "下载失败")]
        public void GetByDescription_ChecksFormat(Type type, string fileName, string expectedError)
        {
            var description = (AssetObject)Activator.CreateInstance(type);
            // A null file name gives an identifier that was never cached.
            description.PackIdentifier = fileName == null ? "missing" : Cache(fileName);
            string result = null;
            // Subscribed through one Resolve while Get goes through another, so the failing rows
            // pass only if both give the same factory.
            Resources.OnAssetParseErrorHandler += (asset, error) => result = error;
            description.OnApplayResultEvent = (success, asset) => result += success;
            Resources.Get(description, (id, localPath, error) => result = localPath);
            // Success rows expect the Get handler's local path to be written last, ending in the
            // cached file's name; failing rows expect the parse error text followed by the apply
            // result, e.g. an error containing "mp3" then "False" for an audio description over
            // a.png.
            Assert.EndsWith(expectedError == null ? fileName : "False", result);
            if (expectedError != null) Assert.Contains(expectedError, result);
        }

        [Fact]
        public void CreateSceneNode_GivesGuidOfNewObject()
        {
            GameObject created = null;
            string createdGuid = null;
            var guid = Scenes.CreateSceneNode("node", (go, id) => (created, createdGuid) = (go, id));
            Assert.Equal(guid, createdGuid);
            Assert.Equal(guid, Scenes.GetGuid(created));
            Assert.Throws<NullReferenceException>(() => Scenes.CreateSceneNode("", null));
        }

        [Fact]
        public void SetHierarchy_RaisesChangedAndFindsChildUnderParent()
        {
            var parent = Create("parent");
            var child = Create("child");
            string changed = null;
            // The handler takes (child, parent), the reverse of SetHierarchy's argument order.
            Scenes.HierarchyChangedEvent += (c, p) => changed = c.name + " under " + p.name;
            Scenes.SetHierarchy(parent, child);
            Assert.Equal("child under parent", changed);
            var guid = Scenes.GetGuid(child);
            Assert.Same(child, Scenes.FindSceneNode(parent, guid));
        }

        [Fact]
        public void SetGameObjectOrder_MovesAmongSiblings()
        {
            var first = Create("first");
            var second = Create("second");
            // Second was created after first, so moving it to first's index pushes first one place
            // on: first at 3 and second at 4 become second at 3 and first at 4.
            Scenes.SetGameObjectOrder(second, first.transform.GetSiblingIndex());
            Assert.Equal(second.transform.GetSiblingIndex() + 1, first.transform.GetSiblingIndex());
        }

        [Fact]
        public void RemoveSceneNode_RaisesDeletedWithGuid()
        {
            var node = Create("node");
            var guid = Scenes.GetGuid(node);
            string deleted = null;
            Scenes.SceneNodeDeleteEvent += id => deleted = id;
            Scenes.RemoveSceneNode(node);
            Assert.Equal(guid, deleted);
        }

        [Fact]
        public void IsBelongToNested3dp_OnlyForNestedPackage()
        {
            // Made straight in the stub's default scene with no parent, so it hangs under the
            // scene's own object with a generated guid; only a Nested3dp node becomes a
            // SceneDescriptor.
            var package = SceneManager.Instance.DefaultScene.CreateSceneNode("package", Common.SceneNodeType.Nested3dp, null, null, null, null);
            Assert.True(Scenes.IsBelongToNested3dp(package.RealObject));
            Assert.False(Scenes.IsBelongToNested3dp(Create("node")));
        }

        [Fact]
        public void EditorCamera_FallsBackToMainUntilSet()
        {
            // Expects FindCamera to give Camera.main for any guid while no editor camera has been
            // set.
            Assert.Same(Camera.main, Scenes.FindCamera("any"));
            Assert.Same(Camera.main, Scenes.EditorCamera);
            Scenes.EditorCamera = new Camera();
            Assert.NotSame(Camera.main, Scenes.EditorCamera);
        }
    }
}
