/*
 * Provides two methods, each playing a fixed FMOD UI one-shot event: select or confirmation.
 */
using UnityEngine;

public class UISounds : MonoBehaviour
{
    public void SelectSound()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/ui/UI_select");
    }

    public void ConfirmationSound()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/ui/UI_confirmation");
    }
}
