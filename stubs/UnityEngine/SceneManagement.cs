// Part of the engine stand-in: scenes, built by the host's builders and loaded at the end of the frame.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene s_Active;
        static int s_Pending = -1;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => s_Active;
        public static void LoadScene(string sceneName) => LoadScene(Host.s_Scenes.FindIndex(s => s.name == sceneName));
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Host.s_Scenes.Count) Debug.LogError("Scene " + sceneBuildIndex + " couldn't be loaded");
            else s_Pending = sceneBuildIndex;
        }

        // every object not kept by DontDestroyOnLoad goes, the scene's builder runs, then sceneLoaded
        internal static void RunPending()
        {
            if (s_Pending < 0) return;
            int i = s_Pending;
            s_Pending = -1;
            foreach (var g in GameObject.s_All.Where(g => g.transform.parent == null && !g.m_Keep && !g.m_Prefab).ToList()) Object.DestroyNow(g);
            s_Active = new Scene { name = Host.s_Scenes[i].name, buildIndex = i };
            Host.s_Scenes[i].build();
            sceneLoaded?.Invoke(s_Active, LoadSceneMode.Single);
        }

        internal static void Reset() { s_Active = default; s_Pending = -1; sceneLoaded = null; }
    }
}
