// Part of the engine stand-in: Host, the host's side (frames, input, scenes, prefabs, animation clips, reset).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<(string name, Action build)> s_Scenes = new List<(string, Action)>();
        static double s_FixedAcc;
        public static bool QuitRequested { get; internal set; }

        // one frame: fixed steps (FixedUpdate, physics), Invokes, mouse events, Update, coroutines,
        // LateUpdate, deferred destroys, a pending scene load
        public static void Frame(float dt = 1 / 60f)
        {
            Time.frameCount++;
            Time.s_Realtime += dt;
            Time.s_Delta = dt * Time.timeScale; Time.s_Time += Time.s_Delta;
            Input.BeginFrame();
            GameObject.Broadcast(null, true);
            s_FixedAcc += Time.s_Delta;
            while (s_FixedAcc >= Time.fixedDeltaTime - 1e-6)
            {
                s_FixedAcc -= Time.fixedDeltaTime;
                Time.s_InFixed = true;
                GameObject.Broadcast("FixedUpdate", true);
                Physics.Simulate(Time.fixedDeltaTime);
                Time.s_InFixed = false;
            }
            MonoBehaviour.RunInvokes();
            Physics.SendMouseEvents();
            GameObject.Broadcast("Update", true);
            Coroutine.RunAll();
            GameObject.Broadcast("LateUpdate", false);
            Object.RunDestroys();
            SceneManager.RunPending();
        }

        public static void Run(float seconds, float dt = 1 / 60f)
        {
            for (int i = (int)Math.Ceiling(seconds / dt - 1e-4); i > 0; i--) Frame(dt);
        }

        public static void Press(KeyCode key) => Input.Key(key, true);
        public static void Release(KeyCode key) => Input.Key(key, false);
        public static void Type(string text) => Input.Type(text);
        public static void MouseMove(float dx, float dy) => Input.Move(dx, dy);
        public static void MousePosition(Vector3 position) => Input.SetPosition(position);
        public static void MouseDown(int button = 0) => Input.Key(KeyCode.Mouse0 + button, true);
        public static void MouseUp(int button = 0) => Input.Key(KeyCode.Mouse0 + button, false);
        public static void Scroll(float delta) => Input.Scroll(delta);

        public static void AddScene(string name, Action build) => s_Scenes.Add((name, build));

        // takes the object out of the world: it never runs, only its copies do
        public static GameObject Prefab(GameObject go)
        {
            go.transform.SetParentRaw(null);
            go.m_Prefab = true;
            GameObject.Refresh(go);
            return go;
        }

        // gives an Animator or Animation the clips it plays (assets: given once, on the prefab or scene object)
        public static void Clips(Behaviour animator, params Clip[] clips) => (animator is Animator a ? a.player : ((Animation)animator).player).clips.AddRange(clips);

        // empties the world, time, input and scenes
        public static void Reset()
        {
            foreach (var g in GameObject.s_All) { g.m_Destroyed = true; foreach (var c in g.comps) c.m_Destroyed = true; }
            GameObject.s_All.Clear();
            Object.s_Destroys.Clear();
            Coroutine.s_Running.Clear();
            MonoBehaviour.s_Invokes.Clear();
            s_Scenes.Clear();
            SceneManager.Reset();
            Time.Reset();
            s_FixedAcc = 0;
            Input.Reset();
            PlayerPrefs.Reset();
            Random.Reset();
            Cursor.visible = true; Cursor.lockState = CursorLockMode.None;
            QualitySettings.SetQualityLevel(0);
            RenderSettings.skybox = null;
            QuitRequested = false;
            Physics.ResetState();
        }
    }
}
