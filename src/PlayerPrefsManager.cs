using UnityEngine;

public class PlayerPrefsManager : MonoBehaviour
{
    private const string MASTER_MUSIC_VOLUME_KEY = "master_volume";
    private const string MASTER_SFX_VOLUME_KEY = "master_sfx_volume";

    //Allows the user to set the masster music volume, and logs an error for out of range values.
    public static void SetMasterMusicVolume(float volume)
    {
        // Values outside 0 to 1 are logged and not stored, so the old value stays.
        if (volume <= 1f && volume >= 0f)
        {
            PlayerPrefs.SetFloat(MASTER_MUSIC_VOLUME_KEY, volume);
        }
        else
        {
            Debug.LogError("Attempted to set out of range volume: " + volume);
        }
    }

    //Returns the master music volume, starting at a default value of 0.5.
    public static float GetMasterMusicVolume()
    {
        return PlayerPrefs.GetFloat(MASTER_MUSIC_VOLUME_KEY, 0.5f);
    }


    //Allows the user to set the master SFX volume, and logs an error for out of range values.
    public static void SetMasterSFXVolume(float volume)
    {
        if (volume <= 1f && volume >= 0f)
        {
            PlayerPrefs.SetFloat(MASTER_SFX_VOLUME_KEY, volume);
        }
        else
        {
            Debug.LogError("Attempted to set out of range volume: " + volume);
        }
    }

    //Returns the master SFX volume, starting at a default value of 0.5.
    public static float GetMasterSFXVolume()
    {
        return PlayerPrefs.GetFloat(MASTER_SFX_VOLUME_KEY, 0.5f);
    }

    //Deletes all playerprefs save data.
    public static void ClearEverythingNoReturn()
    {
        PlayerPrefs.DeleteAll();
    }
}
