/*
 * Keeps the sound effects and music levels of an audio mixer in step with their sliders and saved
 * preferences. Start restores a saved slider value through the Load method or, when none exists,
 * saves the slider's current value. Either path ends in the Change method, which turns the slider
 * value into a mixer level, stores the raw value and updates the label.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using TMPro;

public class AudioManager : MonoBehaviour
{
    [SerializeField]private AudioMixer VolumeMixer;
    [SerializeField]private Slider sfxSlider;
    [SerializeField]private TextMeshProUGUI sfx_ui; 
    [SerializeField]private Slider musicSlider;
    [SerializeField]private TextMeshProUGUI music_ui; 

    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.HasKey("SFXVolume")){
            LoadSfxVolume();
        }
        else{
            ChangeSfxVolume();
        }
        if (PlayerPrefs.HasKey("MusicVolume")){
            LoadMusicVolume();
        }
        else{
            ChangeMusicVolume();
        }
    }
    
    public void ChangeSfxVolume(){

        // The value is natural-logged and scaled by 20. A value of 1 gives 0, and 0.5 gives about
        // -13.86, which the label shows as "-13.9".
        float sfxVolume = sfxSlider.value;
        //using log here because the volume percentage values weren't accurate on screen (they 'double' per 10 steps on the slider?)
        VolumeMixer.SetFloat("SFX", Mathf.Log(sfxVolume)*20);
        PlayerPrefs.SetFloat("SFXVolume", sfxVolume);
        sfx_ui.text = (Mathf.Log(sfxVolume)*20).ToString("00.0");

    }

    public void LoadSfxVolume(){

        sfxSlider.value = PlayerPrefs.GetFloat("SFXVolume");

        ChangeSfxVolume();
    }

    public void ChangeMusicVolume(){

        float musicVolume = musicSlider.value;
        VolumeMixer.SetFloat("Music", Mathf.Log(musicVolume)*20);
        PlayerPrefs.SetFloat("MusicVolume", musicVolume);
        music_ui.text = (Mathf.Log(musicVolume)*20).ToString("00.0");

    }
    
    
    public void LoadMusicVolume(){

        musicSlider.value = PlayerPrefs.GetFloat("MusicVolume");

        ChangeMusicVolume();
    }
}
