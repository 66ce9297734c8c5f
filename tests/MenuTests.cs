/*
 * Drives the main menu and checks that choices reach the game scene and survive a restart.
 * StartMenu imitates a fresh program start by resetting the host and reloading assets and scenes
 * while keeping the test's data folder. Whatever was saved must therefore be read back from disk.
 * The tests cover the save file, loadout picks, options and volumes, the menu scenery, the Discord
 * status strings and reading a corrupt save. Values the menu keeps in private fields are read
 * through reflection.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    string SaveFile => Path.Combine(dataPath, "player.fooddata");

    /// <summary>
    /// Reads a private instance field by name. A missing name makes GetField return null, and the
    /// call then throws.
    /// </summary>
    static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

    static Slider SliderAt(string path) => GameObject.Find(path).GetComponent<Slider>();

    // The program started afresh with the same data folder
    void StartMenu()
    {
        Host.Reset();
        Assets.Create();
        Scenes.Register();
        LoadMenu();
        // One more frame runs after the menu scene's first.
        Host.Frame();
    }

    [Fact] // Choosing a difficulty loads the game with it; the save file is created and read back.
    public void StartRunFromMenu()
    {
        StartMenu();
        // Starting the menu the first time is enough to write the save file, and it starts out
        // with the AR and Shotgun unlocked.
        Assert.True(File.Exists(SaveFile));
        Assert.Equal(new[] { "AR", "Shotgun" }, PlayerDataManager.instance.unlockedPrimaryGuns);
        // The gun holder turns the saved names into gun assets, in the same order.
        Assert.Equal(new[] { "AR", "Shotgun" }, StaticGunHolder.instance.unlockedPrimaryGuns.Select(g => g.name));
        Find<SetDifficulty>().ChooseDifficulty(Assets.Difficulties[1]);
        // Half a second lets the chosen difficulty load scene 1.
        Host.Run(0.5f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Same(Assets.Difficulties[1], SetDifficulty.currentDifficulty);
        // Difficulty 1 gives the player 25 maximum armour.
        Assert.Equal(25, Find<PlayerHealth>().maxArmor);
        Assert.Equal(new[] { "Pistol" }, PlayerDataManager.instance.unlockedSecondaryGuns);
        AssertNoException();
    }

    [Fact] // Only unlocked guns can be picked; the pick is kept and the game equips it.
    public void PickLoadout()
    {
        StartMenu();
        var weapons = Find<MenuWeaponsUnlocked>();
        weapons.ShowPrimaryGuns();
        Host.Frame();
        var buttons = weapons.weapon_ui_parent.GetComponentsInChildren<LoadoutButton>();
        // Only the unlocked guns have interactable buttons.
        Assert.Equal(new[] { "AR", "Shotgun" }, buttons.Where(b => b.GetComponent<Button>().interactable).Select(b => b.gun.name));
        buttons.First(b => b.gun.name == "Shotgun").PickGun();
        Assert.False(weapons.weapon_ui_box.activeSelf);
        Assert.Equal("Shotgun", PlayerPrefs.GetString("PrimaryWeapon"));
        // After a restart the pick is read back from the kept preference and then equipped in the
        // game.
        StartMenu();
        Assert.Equal("Shotgun", LoadoutCustomizer.currentLoadout.primary.name);
        Find<SetDifficulty>().ChooseDifficulty(Assets.Difficulties[0]);
        Host.Run(0.2f);
        Assert.Equal("Shotgun", Find<Weapon>().currentGun.name);
        AssertNoException();
    }

    [Fact] // Options and volumes are applied and kept across starts.
    public void OptionsAndSound()
    {
        // LoadMenu here is the first start, so the later StartMenu is the restart that has to
        // restore every value.
        LoadMenu();
        var options = Find<Options>();
        Host.Frame();
        options.Adjustsens(300);
        options.Adjustfov(100);
        options.AdjustDamageNumberSize(20);
        options.SetPlayerStats(true);
        options.SetQuality(2);
        options.SetResolution(0);
        options.SetScreenMode(1);
        var audio = Find<AudioManager>();
        SliderAt("Canvas/Sound/SfxSlider").value = 0.5f;
        audio.ChangeSfxVolume();
        SliderAt("Canvas/Sound/MusicSlider").value = 0.25f;
        audio.ChangeMusicVolume();
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        // Resolution 0 comes out as 1280 by 720, and screen mode 1 as windowed.
        Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));

        StartMenu();
        options = Find<Options>();
        Assert.Equal((300f, 100f, 20f), (options.sensSlider.value, options.fovSlider.value, options.damageNumberSizeSlider.value));
        Assert.Equal((true, 2, 0, 1), (options.playerStatsToggle.isOn, options.qualityDropdown.value, options.resolutionDropdown.value, options.screenModeDropdown.value));
        // VolumeMixer is private, hence the reflection.
        var mixer = Field<AudioMixer>(Find<AudioManager>(), "VolumeMixer");
        Assert.True(mixer.GetFloat("SFX", out float sfx));
        Assert.True(mixer.GetFloat("Music", out float music));
        // The mixer holds 20 times the natural log of the slider value. For 0.5 that is about
        // -13.863, and for 0.25 about -27.726.
        Assert.Equal(Mathf.Log(0.5f) * 20, sfx, 3);
        Assert.Equal(Mathf.Log(0.25f) * 20, music, 3);

        LoadGame();
        Host.Run(4);
        var weapon = Find<Weapon>();
        Assert.Equal(300, Find<Look>().sens);
        // The saved field of view is applied to the camera in the game scene.
        Assert.Equal(100, weapon.netCam.fieldOfView, 0);
        Assert.True(Find<PlayerStatsUI>().ui.activeSelf);
        var enemy = Find<EnemyHealth>();
        enemy.transform.position = weapon.cam.position + weapon.cam.forward * 6 - Vector3.up;
        Host.MouseDown();
        Host.Frame();
        Host.MouseUp();
        // One shot at an enemy 6 m ahead brings up a damage number drawn at the saved size of 20.
        Assert.Equal(20, Find<DamageNumber>().transform.Find("DamageNumber").GetComponent<TextMeshProUGUI>().fontSize);
        AssertNoException();
    }

    [Fact] // The camera eases to the chosen point, dragging turns the model, the museum cycles, the skybox changes and turns.
    public void MenuScenery()
    {
        StartMenu();
        var mover = Find<MenuCameraMover>();
        mover.GoToPoint(2);
        Host.Run(1.5f);
        // Point 2 ends the camera at otherPos[1], in place and in rotation.
        Assert.True(Vector3.Distance(mover.cam.position, mover.otherPos[1].position) < 0.01f);
        Assert.True(Quaternion.Angle(mover.cam.rotation, mover.otherPos[1].rotation) < 0.1f);

        var character = GameObject.Find("Character").transform;
        Host.MousePosition(new Vector3(100, 500, 0));
        Host.MouseDown();
        Host.Frame();
        Host.MousePosition(new Vector3(190, 500, 0));
        Host.Frame();
        Host.MouseUp();
        Host.Frame();
        // A drag of 90 pixels to the right turns the model to 90 degrees of yaw.
        Assert.Equal(90, character.eulerAngles.y, 2);

        var museum = Find<Museum>();
        museum.ChooseObject(1);
        Assert.Equal("Taco", museum.Name.text);
        // Choosing forward from the start shows the Taco and leaves only the second of the three
        // prefabs active.
        Assert.Equal(new[] { false, true, false }, museum.objects.Select(o => o.Prefab.activeSelf));
        museum.ChooseObject(-1);
        museum.ChooseObject(-1);
        // Two steps back from index 1 go to 0 and then wrap to 2, the Pizza.
        Assert.Equal(("Pizza", "Keeps the ammo coming."), (museum.Name.text, museum.Desc.text));

        var sky = Find<SkyboxChanger>();
        // The stub Dropdown raises no change event, so ChangeSkybox is called after setting the
        // value.
        sky.GetComponent<Dropdown>().value = 2;
        sky.ChangeSkybox();
        Assert.Equal("Night", RenderSettings.skybox.name);
        Find<SkyboxRotator>().ToggleSkyboxRotation();
        Host.Run(1);
        // Once rotation is turned on, the skybox's _Rotation follows Time.time.
        Assert.Equal(Time.time, RenderSettings.skybox.GetFloat("_Rotation"), 3);
        AssertNoException();
    }

    [Fact] // The menu, a wave and death set Discord's state and details.
    public void DiscordPresence()
    {
        StartMenu();
        var discord = Find<DiscordActivitySetter>();
        Assert.Equal(("Sitting around in the Menu", ""), (discord.state, discord.details));
        Find<SetDifficulty>().ChooseDifficulty(Assets.Difficulties[1]);
        Host.Run(0.5f);
        discord = Find<DiscordActivitySetter>();
        Assert.Equal(("On wave 1", "Playing on Hard Difficulty"), (discord.state, discord.details));
        // A hit of 1000 kills outright, and the status turns to the death strings.
        Find<PlayerHealth>().TakeDamage(1000);
        Host.Frame();
        Assert.Equal(("Died on wave 1", "Was Playing on Hard Difficulty"), (discord.state, discord.details));
        AssertNoException();
    }

    [Fact] // What SaveData writes a new PlayerDataManager reads back; a corrupt file reads as null with an error.
    public void SaveFile_RoundTripAndCorrupt()
    {
        StartMenu();
        var data = PlayerDataManager.instance;
        data.beanBucks = 42;
        data.unlockedPrimaryGuns.Add("SMG");
        data.unlockedRecipes.Add("Golden Burger");
        SaveSystem.SaveData(data);
        StartMenu();
        // A different instance means the data was read again from the file, not kept in memory.
        Assert.NotSame(data, PlayerDataManager.instance);
        Assert.Equal(42, PlayerDataManager.instance.beanBucks);
        Assert.Equal(new[] { "AR", "Shotgun", "SMG" }, PlayerDataManager.instance.unlockedPrimaryGuns);
        Assert.Equal(new[] { "Golden Burger" }, PlayerDataManager.instance.unlockedRecipes);
        Assert.Contains(StaticGunHolder.instance.unlockedPrimaryGuns, g => g.name == "SMG");
        AssertNoException();

        // Overwriting the save with text that is not JSON makes LoadPlayer return null and log the
        // read error.
        File.WriteAllText(SaveFile, "not json");
        Assert.Null(SaveSystem.LoadPlayer());
        Assert.Contains("SaveFile could not be read", Log.ToString());
    }
}
