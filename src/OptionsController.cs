/*
 * Options menu that loads the saved music and SFX volumes into sliders and pushes slider changes
 * to FMOD VCAs and the music player. It rate-limits a test sound and saves both values on exit.
 */
using UnityEngine;
using UnityEngine.UI;
using FMOD;

public class OptionsController : MonoBehaviour
{
    [SerializeField]
    private Slider musicSlider;
    [SerializeField]
    private Slider sfxSlider;
    private FMOD.Studio.VCA Music;
    private FMOD.Studio.VCA SFX;
    
    float nextSoundTest;
    MusicPlayer musicPlayer;

    private void Awake()
    {
        // If either VCA lookup throws, the exception is swallowed, the handles keep their default
        // values, and the menu still opens.
        try
        {
            Music = FMODUnity.RuntimeManager.GetVCA("vca:/Music");
            SFX = FMODUnity.RuntimeManager.GetVCA("vca:/SFX");
        }
        catch
        {
        }

        musicPlayer = FindObjectOfType<MusicPlayer>(); 
    }

    // Start is called before the first frame update
    void Start()
    {
        musicSlider.value = PlayerPrefsManager.GetMasterMusicVolume();
        sfxSlider.value = PlayerPrefsManager.GetMasterSFXVolume();
        nextSoundTest = Time.time;
    }

    public void SetMusicMixerVolume(float value)
    {
        Music.setVolume(value);

        // Also adjusts the persistent music player found in Awake, so one must exist when the menu
        // loads.
        musicPlayer.AdjustVolume(value);
    }

    public void SetSFXMixerVolume(float value)
    {
        SFX.setVolume(value);
    }
    public void SFXTest()
    {
        if (Time.time >= nextSoundTest)
        {
            FMODUnity.RuntimeManager.PlayOneShot("event:/movement/jump", Camera.main.transform.position);
            // Allows at most one test sound every 0.2 seconds, however often the slider fires this
            // call.
            nextSoundTest = Time.time + 0.2f;
        }
    }

    public void SaveAndExit()
    {
        PlayerPrefsManager.SetMasterMusicVolume(musicSlider.value);
        PlayerPrefsManager.SetMasterSFXVolume(sfxSlider.value);
    }
}
