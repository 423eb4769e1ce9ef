// Stand-in for FMOD Studio (FMOD.Studio) and its Unity integration (FMODUnity): no sound is
// made. Event instances, one-shots and VCA volumes are kept in RuntimeManager for the host to read.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE
    }

    // What one created instance holds.
    public class EventState
    {
        public string path;
        public bool playing;
        public float volume = 1f;
        public readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
    }

    // A handle, as in FMOD: a default one, never created, does nothing when called.
    public struct EventInstance
    {
        internal EventState state;

        public void start()
        {
            if (state != null)
            {
                state.playing = true;
            }
        }

        public void stop(STOP_MODE mode)
        {
            if (state != null)
            {
                state.playing = false;
            }
        }

        public void setParameterValue(string name, float value)
        {
            if (state != null)
            {
                state.parameters[name] = value;
            }
        }

        public void setVolume(float volume)
        {
            if (state != null)
            {
                state.volume = volume;
            }
        }

        // No native sound is held here, so there is nothing to free.
        public void release()
        {
        }
    }

    public struct VCA
    {
        internal string path;

        public void setVolume(float volume)
        {
            if (path != null)
            {
                FMODUnity.RuntimeManager.vcaVolumes[path] = volume;
            }
        }
    }
}

namespace FMODUnity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EventRefAttribute : Attribute
    {
    }

    public static class RuntimeManager
    {
        public static readonly List<FMOD.Studio.EventState> instances = new List<FMOD.Studio.EventState>();
        public static readonly List<(string path, Vector3 position)> oneShots = new List<(string, Vector3)>();
        public static readonly Dictionary<string, float> vcaVolumes = new Dictionary<string, float>();

        public static FMOD.Studio.EventInstance CreateInstance(string path)
        {
            FMOD.Studio.EventState state = new FMOD.Studio.EventState { path = path };
            instances.Add(state);
            return new FMOD.Studio.EventInstance { state = state };
        }

        public static void PlayOneShot(string path, Vector3 position = default)
        {
            oneShots.Add((path, position));
        }

        public static FMOD.Studio.VCA GetVCA(string path)
        {
            return new FMOD.Studio.VCA { path = path };
        }
    }
}
