// Stand-in for the engine: Resources (views, texts, ScriptableObject assets and art placeholders from Engine.ResourcesFolder)
// and SceneManager (scenes are views under Resources "Scenes/<name>").
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // A view file is a prefab (GameObject root) or a ScriptableObject asset (root named by its class); a TextAsset
        // is a file's text. Art asked for by a path with no file is a blank placeholder named by the path.
        public static Object Load(string path, Type type)
        {
            string file = FindFile(path);
            if (type == typeof(TextAsset))
                return file == null ? null : Cached("text:" + path, () => new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) });
            if (file == null)
                return ViewReader.IsArtType(type) ? Cached("art:" + type.Name + ":" + path, () => ViewReader.Placeholder(type, path)) : null;
            Object asset = Cached("asset:" + path, () => ViewReader.ReadAsset(file, path));
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

        static string FindFile(string path)
        {
            string f = Path.Combine(Engine.ResourcesFolder, path + ".xml");
            return File.Exists(f) ? f : null;
        }

        static Object Cached(string key, Func<Object> make)
        {
            if (!cache.TryGetValue(key, out Object o)) cache[key] = o = make();
            return o;
        }

        internal static void Reset() => cache.Clear();
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Scene active;

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        // Loads at the end of the current frame, as the engine does.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.QueueSceneLoad(sceneName);
            return new AsyncOperation();
        }

        internal static void RaiseSceneLoaded(Scene scene)
        {
            if (sceneLoaded == null) return;
            foreach (Delegate d in sceneLoaded.GetInvocationList())
            {
                try { ((Events.UnityAction<Scene, LoadSceneMode>)d)(scene, LoadSceneMode.Single); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
        internal static void Reset()
        {
            active = default;
            sceneLoaded = null;
        }
    }
}
