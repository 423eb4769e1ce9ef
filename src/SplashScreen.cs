/*
 * Applies the saved music and SFX volumes to the FMOD VCAs, then starts timers for a fade and for
 * loading the main menu.
 */
using UnityEngine;
using FMODUnity;

public class SplashScreen : MonoBehaviour
{
    [SerializeField] float fadeDelay;
    [SerializeField] float splashDuration;
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Splash screen initialized");
        // Any exception from reading the preferences or the VCAs is swallowed, so the fade and
        // scene load are still scheduled.
        try
        {
            RuntimeManager.GetVCA("vca:/Music").setVolume(PlayerPrefsManager.GetMasterMusicVolume());
            RuntimeManager.GetVCA("vca:/SFX").setVolume(PlayerPrefsManager.GetMasterSFXVolume());
        }
        catch
        {
        }
        // Both delays count from Start, so the fade begins before the menu loads only when
        // fadeDelay is less than splashDuration.
        Invoke("BeginFade", fadeDelay);
        Invoke("BeginGame", splashDuration);

    }

    void BeginFade()
    {
        Debug.Log("Splash screen has invoked the fade class call");
        FindObjectOfType<Fade>().StartFadeOut();
    }
    void BeginGame()
    {
        Debug.Log("Splash screen called game session to start the game.");
        GameSession.LoadScene("MainMenu");
    }

}
