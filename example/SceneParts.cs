using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// What both scenes are built with: scene objects, UI parts, the options panel and fields set by name.
public static class SceneParts
{
    // The scene's root objects, switched on once every field is set
    public static List<GameObject> roots;

    // A scene object (a root stays inactive until every field is set), or a part of a prefab
    public static GameObject Obj(string name, GameObject parent, params Type[] components)
    {
        bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
        var go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent) go.transform.SetParent(parent.transform);
        else { go.SetActive(false); roots.Add(go); }
        go.transform.localPosition = Vector3.zero;
        foreach (var c in components) if (c != typeof(RectTransform)) go.AddComponent(c);
        return go;
    }

    public static GameObject UI(string name, GameObject parent, params Type[] components)
    {
        var all = new List<Type>(components) { typeof(RectTransform) };
        return Obj(name, parent, all.ToArray());
    }

    public static TextMeshProUGUI Text(string name, GameObject parent) => UI(name, parent, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();

    public static Slider Slider(string name, GameObject parent, float min, float max, float value)
    {
        var s = UI(name, parent, typeof(Slider)).GetComponent<Slider>();
        s.minValue = min;
        s.maxValue = max;
        s.value = value;
        return s;
    }

    // Gives the object's Animator (or Animation) a clip: its name ("" for the entry clip), length and events
    public static GameObject Animate(GameObject go, string name, float length, params (float time, string method, object arg)[] events)
    {
        Host.Clips(go.GetComponent<Animator>() ?? (Behaviour)go.GetComponent<Animation>(), new Clip(name, length, events));
        return go;
    }

    // An object that hides itself (DisableMe) at the end of a clip: by default its entry clip, played when the game shows it
    public static GameObject Brief(GameObject go, float seconds, string clip = "")
    {
        go.AddComponent<Animator>();
        go.AddComponent<DisableMe>();
        return Animate(go, clip, seconds, (seconds, "Disable", null));
    }

    public static GameObject At(GameObject go, float x, float y, float z) { go.transform.localPosition = V(x, y, z); return go; }
    public static GameObject Off(GameObject go) { go.SetActive(false); return go; }
    public static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    // Sets fields by name, private ones and those shared by the enemy scripts too
    public static T Set<T>(T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            var f = target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var v = fields[i + 1];
            f.SetValue(target, f.FieldType == typeof(LayerMask) ? (LayerMask)(int)v : f.FieldType.IsPrimitive ? Convert.ChangeType(v, f.FieldType) : v);
        }
        return target;
    }

    // The options panel of the menu and of the pause menu
    public static Options OptionsPanel(GameObject parent)
    {
        var options = UI("Options", parent, typeof(Options)).GetComponent<Options>();
        options.sens_ui = Text("Sens", options.gameObject);
        options.fov_ui = Text("Fov", options.gameObject);
        options.damageNumberSize_ui = Text("DamageNumberSize", options.gameObject);
        options.sensSlider = Slider("SensSlider", options.gameObject, 10, 500, 175);
        options.fovSlider = Slider("FovSlider", options.gameObject, 60, 120, 90);
        options.damageNumberSizeSlider = Slider("DamageNumberSizeSlider", options.gameObject, 5, 30, 13);
        options.playerStatsToggle = UI("PlayerStats", options.gameObject, typeof(Toggle)).GetComponent<Toggle>();
        options.qualityDropdown = UI("Quality", options.gameObject, typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();
        options.qualityDropdown.AddOptions(new List<string> { "Low", "Medium", "High" });
        options.resolutionDropdown = UI("Resolution", options.gameObject, typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();
        options.screenModeDropdown = UI("ScreenMode", options.gameObject, typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();
        return options;
    }
}
