/*
 * Builds the menu scene: asset holders and a SetDifficulty object, a camera with a MenuCameraMover
 * and its points, the scenery, and a canvas whose loadout, weapon picker, options, sound, museum
 * and skybox parts are wired to each other by assigning their fields. Each object made with no
 * parent goes into SceneParts.roots and stays inactive, so Build must start with a fresh roots
 * list and switch the roots on only at its end, once every reference is filled in.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static SceneParts;

// Build index 0: the menu, its UI, scenery and the holders that carry the assets into the game.
public static class MenuScene
{
    public static void Build()
    {
        // Obj adds every parentless object to this list, so it has to exist before the first Obj
        // call; a list kept from an earlier Build would also be switched on again at the end.
        roots = new List<GameObject>();

        // Holders and save data
        Assets.Holders((name, type) => Obj(name, null, type));
        // Program looks this object up with FindObjectOfType and calls ChooseDifficulty on it to
        // leave the menu.
        Obj("SetDifficulty", null, typeof(SetDifficulty));

        // Camera and the points it eases to
        var cam = Obj("Main Camera", null, typeof(Camera));
        cam.tag = "MainCamera";
        // The camera starts exactly on the Rest point set below, so it does not jump when the
        // mover first eases it.
        cam.transform.position = new Vector3(0, 1.5f, -5);
        var points = Obj("CameraPoints", null);
        var mover = Obj("MenuCameraMover", null, typeof(MenuCameraMover)).GetComponent<MenuCameraMover>();
        mover.cam = cam.transform;
        mover.restPos = Obj("Rest", points.gameObject).transform;
        mover.restPos.position = new Vector3(0, 1.5f, -5);
        mover.otherPos = new Transform[3];
        // For i = 0, 1, 2 the points sit at x = 5, 10 and 15 with yaw 30, 60 and 90 degrees;
        // Point3, for example, ends up at (15, 1.5, -5) turned 90 degrees.
        for (int i = 0; i < 3; i++)
        {
            // The points are children of CameraPoints, not roots, so they become active together
            // with it.
            mover.otherPos[i] = Obj("Point" + (i + 1), points).transform;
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
        // The light the demo turns is the same object that carries OToon.Rotator.
        demo.Rotator = new[] { light.transform };
        Obj("SceneHint", null, typeof(OToon.SceneHintController));
        var wall = Obj("DitherWall", null, typeof(DitherByCameraDistance)).GetComponent<DitherByCameraDistance>();
        wall.transform.position = new Vector3(0, 0, 10);
        wall.MinDistance = 0.2f;
        wall.MaxDistance = 1;
        wall.DitherSize = 1;
        // As a child of the wall, the mesh takes its position (0, 0, 10).
        Obj("Mesh", wall.gameObject, typeof(MeshRenderer)).GetComponent<MeshRenderer>().material = Assets.Mat("Dither");
        var skyboxes = new[] { Assets.Mat("Day"), Assets.Mat("Sunset"), Assets.Mat("Night") };
        // Day is applied now, and the same array is handed to SkyboxChanger below, so dropdown
        // index 0 matches it.
        RenderSettings.skybox = skyboxes[0];
        Obj("SkyboxRotator", null, typeof(SkyboxRotator));

        // Canvas: loadout, weapon picker, options, sound, museum
        var canvas = UI("Canvas", null);
        var loadout = UI("Loadout", canvas).AddComponent<LoadoutCustomizer>();
        loadout.cam = cam.GetComponent<Camera>();
        loadout.primaryGunName = Text("PrimaryName", loadout.gameObject);
        loadout.secondaryGunName = Text("SecondaryName", loadout.gameObject);
        loadout.ui_primary = UI("Primary", loadout.gameObject, typeof(Image), typeof(Button)).GetComponent<Image>();
        loadout.ui_secondary = UI("Secondary", loadout.gameObject, typeof(Image), typeof(Button)).GetComponent<Image>();

        var weapons = UI("MenuWeaponsUnlocked", canvas).AddComponent<MenuWeaponsUnlocked>();
        weapons.loadout = loadout;
        // The picker writes into the same Image references that the loadout holds.
        weapons.primary = loadout.ui_primary;
        weapons.secondary = loadout.ui_secondary;
        weapons.weapon_ui_box = UI("WeaponBox", weapons.gameObject);
        weapons.weapon_ui_title = Text("Title", weapons.weapon_ui_box.gameObject);
        weapons.weapon_ui_parent = UI("Weapons", weapons.weapon_ui_box.gameObject).transform;
        // The box has a parent, so it is not among the roots, and the final loop does not switch
        // it on.
        weapons.weapon_ui_box.SetActive(false);
        var button = Assets.Prefab("WeaponButton", typeof(RectTransform), typeof(Image), typeof(Button), typeof(LoadoutButton));
        button.GetComponent<LoadoutButton>().gunIcon = Assets.Child(button, "Icon", Vector3.zero, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        weapons.weapon_ui_button = button;

        OptionsPanel(canvas);

        var audio = UI("Sound", canvas).AddComponent<AudioManager>();
        // Set writes by field name through reflection, which also reaches the AudioManager fields
        // that cannot be assigned directly.
        Set(audio, "VolumeMixer", ScriptableObject.CreateInstance<AudioMixer>());
        Set(audio, "sfxSlider", Slider("SfxSlider", audio.gameObject, 0.0001f, 1, 1));
        Set(audio, "sfx_ui", Text("Sfx", audio.gameObject));
        Set(audio, "musicSlider", Slider("MusicSlider", audio.gameObject, 0.0001f, 1, 1));
        Set(audio, "music_ui", Text("Music", audio.gameObject));

        var museum = UI("Museum", canvas).AddComponent<Museum>();
        museum.Name = Text("Name", museum.gameObject);
        museum.Desc = Text("Desc", museum.gameObject);
        museum.objects = new List<ObjectData>();
        foreach (var (name, desc) in new[] { ("Burger", "A chef's first enemy."), ("Taco", "Served on Tuesdays."), ("Pizza", "Keeps the ammo coming.") })
        {
            // Each exhibit is a parentless root placed at the same spot, (15, 1, 0), and the list
            // keeps it with its name and description.
            var exhibit = Obj(name, null, typeof(ModelRotation));
            exhibit.transform.position = new Vector3(15, 1, 0);
            museum.objects.Add(new ObjectData { Prefab = exhibit, Name = name, Desc = desc });
        }

        var sky = UI("Skybox", canvas, typeof(Dropdown), typeof(SkyboxChanger));
        sky.GetComponent<Dropdown>().AddOptions(new List<string> { "Day", "Sunset", "Night" });
        sky.GetComponent<SkyboxChanger>().Skyboxes = skyboxes;

        // Switching on only now means the components wake up with all their references already
        // set.
        foreach (var go in roots) go.SetActive(true);
    }
}
