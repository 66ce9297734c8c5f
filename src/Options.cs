/*
 * Loads settings from PlayerPrefs into static fields, sliders and dropdowns. For sensitivity,
 * damage-number size and field of view, missing values get a default that is also saved. The
 * resolution dropdown is built from the supported screen modes, and a fixed two-item screen-mode
 * dropdown is added. The UI callbacks update both the static field and its PlayerPrefs key. Half a
 * second after loading, the panel deactivates itself and moves into place, so it is set up while
 * active but hidden until opened.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Options : MonoBehaviour
{
    public static float sens;
    public static float fov;
    public static bool playerStats;
    public static float damageNumberSize;

    public TextMeshProUGUI sens_ui;
    public TextMeshProUGUI fov_ui;
    public TextMeshProUGUI damageNumberSize_ui;

    public TMP_Dropdown qualityDropdown;
    public TMP_Dropdown resolutionDropdown;
    public TMP_Dropdown screenModeDropdown;
    public Slider sensSlider;
    public Slider fovSlider;
    public Slider damageNumberSizeSlider;
    public Toggle playerStatsToggle;
    private Resolution[] resolutions;
    private int currentResolutionIndex = 0;

    private string sens_key = "sens";
    private string fov_key = "fov";
    private string quality_key = "quality";
    private string resolution_key = "resolution";
    private string screen_mode_key = "screen_mode";
    private string playerStats_key = "player_stats";
    private string damageNumberSize_key = "damage_popup_size";

    void Start()
    {
        // Started by method name.
        StartCoroutine("StartCO");
    }

    IEnumerator StartCO()
    {
        if (PlayerPrefs.HasKey(sens_key))
        {
            sens = PlayerPrefs.GetFloat(sens_key);
            // Assigning a slider's value raises its change event.
            sensSlider.value = sens;
        }
        else if (!PlayerPrefs.HasKey(sens_key))
        {
            // The default is saved so that Look, which reads this key directly, gets it too.
            sens = 175;
            sensSlider.value = sens;
            PlayerPrefs.SetFloat(sens_key, sens);
        }

        if (PlayerPrefs.HasKey(playerStats_key))
        {
            playerStats = PlayerPrefs.GetInt(playerStats_key) != 0;
            playerStatsToggle.isOn = playerStats;
        }
        else if (!PlayerPrefs.HasKey(playerStats_key))
        {
            // Unlike the other settings, this default is not saved and the toggle is left as set
            // in the scene.
            playerStats = false;
        }

        if (PlayerPrefs.HasKey(damageNumberSize_key))
        {
            damageNumberSize = PlayerPrefs.GetFloat(damageNumberSize_key);
            damageNumberSizeSlider.value = damageNumberSize;
        }
        else if (!PlayerPrefs.HasKey(damageNumberSize_key))
        {
            damageNumberSize = 13;
            damageNumberSizeSlider.value = damageNumberSize;

            PlayerPrefs.SetFloat(damageNumberSize_key, damageNumberSize);
        }

        if (PlayerPrefs.HasKey(fov_key))
        {
            fov = PlayerPrefs.GetFloat(fov_key);
            fovSlider.value = fov;
        }
        else if (!PlayerPrefs.HasKey(fov_key))
        {
            fov = 90;
            fovSlider.value = fov;
            PlayerPrefs.SetFloat(fov_key, fov);
        }

        // Without a saved level, the current quality and the dropdown stay as they are.
        if (PlayerPrefs.HasKey(quality_key))
        {
            QualitySettings.SetQualityLevel(PlayerPrefs.GetInt(quality_key));
            qualityDropdown.value = PlayerPrefs.GetInt(quality_key);
        }

        // Dropdown indices match this array's indices, which SetResolution relies on.
        resolutions = Screen.resolutions;
        resolutionDropdown.ClearOptions();
        List<string> options = new List<string>();

        // Missing keys read as 0, so nothing matches and the first entry stays selected.
        int savedWidth = PlayerPrefs.GetInt(resolution_key + "Width");
        int savedHeight = PlayerPrefs.GetInt(resolution_key + "Height");

        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + "x" + resolutions[i].height;
            options.Add(option);

            // When several modes share the saved width and height, for example at different
            // refresh rates, the last one wins.
            if (resolutions[i].width == savedWidth && resolutions[i].height == savedHeight)
            {
                currentResolutionIndex = i;
            }
        }

        resolutionDropdown.AddOptions(options);
        resolutionDropdown.value = currentResolutionIndex;

        screenModeDropdown.ClearOptions();

        // The order fixes the mode numbers: 0 is Fullscreen and 1 is Windowed, matching
        // SetScreenMode.
        List<TMP_Dropdown.OptionData> screenModeOptions = new List<TMP_Dropdown.OptionData>();
        TMP_Dropdown.OptionData fullscreenOption = new TMP_Dropdown.OptionData("Fullscreen");
        fullscreenOption.text = "Fullscreen";
        screenModeOptions.Add(fullscreenOption);

        TMP_Dropdown.OptionData windowedOption = new TMP_Dropdown.OptionData("Windowed");
        windowedOption.text = "Windowed";
        screenModeOptions.Add(windowedOption);

        screenModeDropdown.AddOptions(screenModeOptions);

        if (PlayerPrefs.HasKey(screen_mode_key))
        {
            int savedMode = PlayerPrefs.GetInt(screen_mode_key);
            screenModeDropdown.value = savedMode;

            if (savedMode == 0)
            {
                Screen.fullScreen = true;
            }
            else
            {
                Screen.fullScreen = false;
            }
        }

        // Scaled time, so with Time.timeScale at 0 the panel stays visible until time resumes.
        yield return new WaitForSeconds(0.5f);

        gameObject.SetActive(false);
        // Position is set after hiding, so the panel appears there when it is next opened.
        gameObject.transform.localPosition = new Vector3(-207, 144, 0);
    }

    private void Update()
    {
        // Labels are refreshed from the static fields every frame.
        sens_ui.text = sens.ToString();
        fov_ui.text = fov.ToString();
        damageNumberSize_ui.text = damageNumberSize.ToString();
    }

    public void Adjustsens(float sen)
    {
        sens = sen;
        PlayerPrefs.SetFloat(sens_key, sen);
    }

    public void Adjustfov(float fov_p)
    {
        fov = fov_p;
        PlayerPrefs.SetFloat(fov_key, fov_p);
    }

    public void SetQuality(int qualityIndex)
    {
        QualitySettings.SetQualityLevel(qualityIndex);
        PlayerPrefs.SetInt(quality_key, qualityIndex);
    }

    public void SetResolution(int resolutionIndex)
    {
        // The index must be within the array built in StartCO, which assigns resolutions.
        Resolution resolution = resolutions[resolutionIndex];
        // Keeps the current fullscreen state.
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
        PlayerPrefs.SetInt(resolution_key + "Width", resolution.width);
        PlayerPrefs.SetInt(resolution_key + "Height", resolution.height);
    }

    public void SetScreenMode(int mode)
    {
        if (mode == 0)
        {
            Screen.fullScreen = true;
            PlayerPrefs.SetInt(screen_mode_key, 0);
        }
        else
        {
            Screen.fullScreen = false;
            PlayerPrefs.SetInt(screen_mode_key, 1);
        }
    }

    public void SetPlayerStats(bool boolean)
    {
        PlayerPrefs.SetInt(playerStats_key, boolean ? 1 : 0);
        // Reads back the stored int to set the static: true is stored as 1 and read as true.
        playerStats = PlayerPrefs.GetInt(playerStats_key) != 0;
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void AdjustDamageNumberSize(float newSize)
    {
        damageNumberSize = newSize;

        PlayerPrefs.SetFloat(damageNumberSize_key, newSize);
    }
}
