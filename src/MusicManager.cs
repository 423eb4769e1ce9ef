/*
 * Owns one FMOD music event and two snapshots, one for the pause mix and one for the glitch mix.
 * Start creates all three, the public methods set music parameters or start and stop the
 * snapshots, and OnDestroy stops and releases them.
 */
using UnityEngine;
using FMODUnity;
using FMOD.Studio;

public class MusicManager : MonoBehaviour
{
    [EventRef] public string music = "event:/music/music_loop_entry";
    EventInstance musicEv;

    EventInstance pauseSnap;
    EventInstance glitchedSnap;
    // Start is called before the first frame update
    void Start()
    {
        // The other methods use these instances, so they rely on Start having run first.
        musicEv = RuntimeManager.CreateInstance(music);
        musicEv.start();
        pauseSnap = RuntimeManager.CreateInstance("snapshot:/pause");
        glitchedSnap = RuntimeManager.CreateInstance("snapshot:/glitched");
    }

    public void GameStartedMusic()
	{
        // MusicMelody1 is set to 0 here and to 1 in PlayMelody. GameSession calls this method
        // after loading a scene from an editor button.
        musicEv.setParameterValue("MusicMelody1", 0);
    }
    public void PlayMelody()
    {
        musicEv.setParameterValue("MusicMelody1", 1);
    }

    public void PlayLevelOne()
    {
        musicEv.setParameterValue("Level1",1);
    }

    public void PauseMenuSnapshotAppear()
    {
        pauseSnap.start();
    }

    public void PauseMenuSnapshotClosed()
    {
        pauseSnap.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
    }

    /// <summary>
    /// Keeps the glitch snapshot and glitchedPara in step. GlitchedDeactivateSnapshot stops only
    /// the snapshot and leaves the parameter as it was.
    /// </summary>
    public void glitched(bool value)
    {
        if(value)
        {
            glitchedSnap.start();
            musicEv.setParameterValue("glitchedPara", 1);
        }
        else
        {
            glitchedSnap.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            musicEv.setParameterValue("glitchedPara", 0);
        }

        
    }
    public void GlitchedDeactivateSnapshot()
    {
        glitchedSnap.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
    }
    private void OnDestroy()
    {
        // The snapshots are stopped too, so a pause or glitch mix does not outlive the scene.
        musicEv.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        pauseSnap.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        glitchedSnap.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        // Each instance is released only after it has been stopped.
        musicEv.release();
        pauseSnap.release();
        glitchedSnap.release();
    }
}
