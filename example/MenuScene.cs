using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

// Build index 0: the menu, its UI, scenery and the holders that carry the assets into the game.
public static class MenuScene
{
    static List<GameObject> roots;

    public static void Build()
    {
        roots = new List<GameObject>();

        // Holders and save data
        Assets.Holders((name, type) => Obj(name, null, type));
        Obj("SetDifficulty", null, typeof(SetDifficulty));

        // Camera and the points it eases to
        var cam = Obj("Main Camera", null, typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 1.5f, -5);
        var points = Obj("CameraPoints", null);
        var mover = Obj("MenuCameraMover", null, typeof(MenuCameraMover)).GetComponent<MenuCameraMover>();
        mover.cam = cam.transform;
        mover.restPos = Obj("Rest", points.transform).transform;
        mover.restPos.position = new Vector3(0, 1.5f, -5);
        mover.otherPos = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            mover.otherPos[i] = Obj("Point" + (i + 1), points.transform).transform;
            mover.otherPos[i].position = new Vector3(5 * (i + 1), 1.5f, -5);
            mover.otherPos[i].rotation = Quaternion.Euler(0, 30 * (i + 1), 0);
        }

        // Scenery: character, floating props, OToon demo, dithered wall, skyboxes
        Obj("Character", null, typeof(CharacterRotator));
        var floating = Obj("FloatingBurger", null, typeof(PingPongMove)).GetComponent<PingPongMove>();
        floating.transform.position = new Vector3(2, 1, 0);
        floating.m_movement = new Vector3(0, 0.5f, 0);
        var light = Obj("Directional Light", null, typeof(OToon.Rotator));
        var demo = Obj("OToonCamera", null, typeof(OToon.CameraController)).GetComponent<OToon.CameraController>();
        demo.Target = Obj("OToonModel", null).transform;
        demo.Rotator = new[] { light.transform };
        Obj("SceneHint", null, typeof(OToon.SceneHintController));
        var wall = Obj("DitherWall", null, typeof(DitherByCameraDistance)).GetComponent<DitherByCameraDistance>();
        wall.transform.position = new Vector3(0, 0, 10);
        wall.MinDistance = 0.2f;
        wall.MaxDistance = 1;
        wall.DitherSize = 1;
        Obj("Mesh", wall.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>().material = Assets.Mat("Dither");
        var skyboxes = new[] { Assets.Mat("Day"), Assets.Mat("Sunset"), Assets.Mat("Night") };
        RenderSettings.skybox = skyboxes[0];
        Obj("SkyboxRotator", null, typeof(SkyboxRotator));

        // Canvas: loadout, weapon picker, options, sound, museum
        var canvas = UI("Canvas", null).transform;
        var loadout = UI("Loadout", canvas).AddComponent<LoadoutCustomizer>();
        loadout.cam = cam.GetComponent<Camera>();
        loadout.primaryGunName = Text("PrimaryName", loadout.transform);
        loadout.secondaryGunName = Text("SecondaryName", loadout.transform);
        loadout.ui_primary = UI("Primary", loadout.transform, typeof(Image), typeof(Button)).GetComponent<Image>();
        loadout.ui_secondary = UI("Secondary", loadout.transform, typeof(Image), typeof(Button)).GetComponent<Image>();

        var weapons = UI("MenuWeaponsUnlocked", canvas).AddComponent<MenuWeaponsUnlocked>();
        weapons.loadout = loadout;
        weapons.primary = loadout.ui_primary;
        weapons.secondary = loadout.ui_secondary;
        weapons.weapon_ui_box = UI("WeaponBox", weapons.transform);
        weapons.weapon_ui_title = Text("Title", weapons.weapon_ui_box.transform);
        weapons.weapon_ui_parent = UI("Weapons", weapons.weapon_ui_box.transform).transform;
        weapons.weapon_ui_box.SetActive(false);
        var button = Assets.Prefab("WeaponButton", typeof(RectTransform), typeof(Image), typeof(Button), typeof(LoadoutButton));
        button.GetComponent<LoadoutButton>().gunIcon = Assets.Child(button, "Icon", Vector3.zero, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        weapons.weapon_ui_button = button;

        var options = UI("Options", canvas).AddComponent<Options>();
        options.sens_ui = Text("Sens", options.transform);
        options.fov_ui = Text("Fov", options.transform);
        options.damageNumberSize_ui = Text("DamageNumberSize", options.transform);
        options.sensSlider = Slider("SensSlider", options.transform, 10, 500, 175);
        options.fovSlider = Slider("FovSlider", options.transform, 60, 120, 90);
        options.damageNumberSizeSlider = Slider("DamageNumberSizeSlider", options.transform, 5, 30, 13);
        options.playerStatsToggle = UI("PlayerStats", options.transform, typeof(Toggle)).GetComponent<Toggle>();
        options.qualityDropdown = UI("Quality", options.transform, typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();
        options.qualityDropdown.AddOptions(new List<string> { "Low", "Medium", "High" });
        options.resolutionDropdown = UI("Resolution", options.transform, typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();
        options.screenModeDropdown = UI("ScreenMode", options.transform, typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();

        var audio = UI("Sound", canvas).AddComponent<AudioManager>();
        Set(audio, "VolumeMixer", ScriptableObject.CreateInstance<AudioMixer>());
        Set(audio, "sfxSlider", Slider("SfxSlider", audio.transform, 0.0001f, 1, 1));
        Set(audio, "sfx_ui", Text("Sfx", audio.transform));
        Set(audio, "musicSlider", Slider("MusicSlider", audio.transform, 0.0001f, 1, 1));
        Set(audio, "music_ui", Text("Music", audio.transform));

        var museum = UI("Museum", canvas).AddComponent<Museum>();
        museum.Name = Text("Name", museum.transform);
        museum.Desc = Text("Desc", museum.transform);
        museum.objects = new List<ObjectData>();
        foreach (var (name, desc) in new[] { ("Burger", "A chef's first enemy."), ("Taco", "Served on Tuesdays."), ("Pizza", "Keeps the ammo coming.") })
        {
            var exhibit = Obj(name, null, typeof(ModelRotation));
            exhibit.transform.position = new Vector3(15, 1, 0);
            museum.objects.Add(new ObjectData { Prefab = exhibit, Name = name, Desc = desc });
        }

        var sky = UI("Skybox", canvas, typeof(Dropdown), typeof(SkyboxChanger));
        sky.GetComponent<Dropdown>().AddOptions(new List<string> { "Day", "Sunset", "Night" });
        sky.GetComponent<SkyboxChanger>().Skyboxes = skyboxes;

        foreach (var go in roots) go.SetActive(true);
    }

    // A scene object; a root one stays inactive until every field is set
    static GameObject Obj(string name, Transform parent, params System.Type[] components)
    {
        var go = new GameObject(name);
        if (parent) go.transform.SetParent(parent);
        else { go.SetActive(false); roots.Add(go); }
        foreach (var c in components) go.AddComponent(c);
        return go;
    }

    static GameObject UI(string name, Transform parent, params System.Type[] components)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent) go.transform.SetParent(parent);
        else { go.SetActive(false); roots.Add(go); }
        foreach (var c in components) go.AddComponent(c);
        return go;
    }

    static TextMeshProUGUI Text(string name, Transform parent) => UI(name, parent, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();

    static Slider Slider(string name, Transform parent, float min, float max, float value)
    {
        var s = UI(name, parent, typeof(Slider)).GetComponent<Slider>();
        s.minValue = min;
        s.maxValue = max;
        s.value = value;
        return s;
    }

    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
}
