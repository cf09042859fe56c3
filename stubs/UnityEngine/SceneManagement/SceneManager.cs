// Stand-in for UnityEngine.SceneManagement.SceneManager: scenes are built by code the host registers (Unity is not available here).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal const int DontDestroyOnLoadHandle = -1;
        private const float ProgressPerFrame = 0.3f;
        private const float ReadyProgress = 0.9f;
        private const string DefaultSceneName = "Main";

        internal sealed class SceneData
        {
            public int Handle;
            public string Name;
            public bool IsLoaded;
        }

        private sealed class LoadOperation
        {
            public AsyncOperation Operation;
            public string SceneName;
            public LoadSceneMode Mode;
            public bool Unload;
            public int UnloadHandle;
        }

        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly List<SceneData> scenes = new List<SceneData>();
        private static readonly List<LoadOperation> operations = new List<LoadOperation>();
        private static int nextHandle;
        private static int activeHandle;
        private static int buildingHandle;

        static SceneManager()
        {
            Reset();
        }

        /// <summary>
        /// Unity also raises sceneUnloaded and activeSceneChanged, but this stub declares only
        /// sceneLoaded.
        /// </summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// Not part of Unity's API: the code that builds the named scene's objects, run when it is loaded.
        public static void RegisterSceneBuilder(string sceneName, Action builder)
        {
            builders[sceneName] = builder;
        }

        /// The scene new GameObjects go to: the one being built, else the active one.
        internal static int CurrentTargetHandle => buildingHandle != 0 ? buildingHandle : activeHandle;

        internal static SceneData Data(int handle) => scenes.Find(s => s.Handle == handle);

        /// Loads over a few frames (progress 0.3 a frame up to 0.9), then runs the registered builder and raises sceneLoaded.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (sceneName == null || !builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var operation = new AsyncOperation();
            operations.Add(new LoadOperation { Operation = operation, SceneName = sceneName, Mode = mode });
            return operation;
        }

        /// Destroys the scene's objects (OnDisable, OnDestroy) on the next frame.
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            SceneData data = scenes.Find(s => s.IsLoaded && s.Name == sceneName && s.Handle != DontDestroyOnLoadHandle);
            if (data == null)
            {
                throw new ArgumentException("Scene to unload is invalid");
            }
            return UnloadSceneAsync(new Scene(data.Handle));
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            SceneData data = Data(scene.handle);
            // Unity refuses to unload the last loaded scene, but this accepts it, and the later
            // unload leaves no active scene, with active handle 0.
            if (data == null || !data.IsLoaded || data.Handle == DontDestroyOnLoadHandle)
            {
                throw new ArgumentException("Scene to unload is invalid");
            }
            var operation = new AsyncOperation();
            operations.Add(new LoadOperation { Operation = operation, SceneName = data.Name, Unload = true, UnloadHandle = data.Handle });
            return operation;
        }

        /// One frame of every pending load and unload.
        internal static void AdvanceOperations()
        {
            foreach (LoadOperation load in operations.ToArray())
            {
                if (load.Unload)
                {
                    operations.Remove(load);
                    Unload(load.UnloadHandle);
                    load.Operation.Finish();
                    continue;
                }
                AsyncOperation operation = load.Operation;
                if (operation.progress < ReadyProgress - 0.001f)
                {
                    operation.progress = Math.Min(ReadyProgress, operation.progress + ProgressPerFrame);
                    continue;
                }
                operations.Remove(load);
                Scene scene = Build(load.SceneName, load.Mode);
                sceneLoaded?.Invoke(scene, load.Mode);
                operation.Finish();
            }
        }

        private static Scene Build(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData other in scenes.ToArray())
                {
                    if (other.IsLoaded && other.Handle != DontDestroyOnLoadHandle)
                    {
                        Unload(other.Handle);
                    }
                }
            }
            var data = new SceneData { Handle = nextHandle++, Name = sceneName };
            scenes.Add(data);
            if (mode == LoadSceneMode.Single)
            {
                activeHandle = data.Handle;
            }
            int previousBuilding = buildingHandle;
            buildingHandle = data.Handle;
            try
            {
                builders[sceneName]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                buildingHandle = previousBuilding;
            }
            data.IsLoaded = true;
            return new Scene(data.Handle);
        }

        private static void Unload(int handle)
        {
            SceneData data = Data(handle);
            if (data == null || !data.IsLoaded)
            {
                return;
            }
            foreach (GameObject root in new Scene(handle).GetRootGameObjects())
            {
                Engine.DestroyNow(root);
            }
            data.IsLoaded = false;
            scenes.Remove(data);
            if (activeHandle == handle)
            {
                SceneData next = scenes.Find(s => s.IsLoaded && s.Handle != DontDestroyOnLoadHandle);
                activeHandle = next?.Handle ?? 0;
            }
        }

        /// Back to a single empty default scene; builders and event subscribers are dropped.
        internal static void Reset()
        {
            builders.Clear();
            scenes.Clear();
            operations.Clear();
            sceneLoaded = null;
            nextHandle = 1;
            buildingHandle = 0;
            scenes.Add(new SceneData { Handle = DontDestroyOnLoadHandle, Name = "DontDestroyOnLoad", IsLoaded = true });
            var first = new SceneData { Handle = nextHandle++, Name = DefaultSceneName, IsLoaded = true };
            scenes.Add(first);
            activeHandle = first.Handle;
        }
    }
}
