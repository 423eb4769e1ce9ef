using System.Linq;
using System.Reflection;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the tests where Unity would: the example's scenes, loaded through SceneManager.
/// </summary>
public abstract class GameTest
{
    static GameTest()
    {
        Scenes.Register();
    }

    protected static string ActiveScene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    // Loads a scene and runs its first frame; the stand-in's records start empty, and a music
    // player kept from an earlier test's splash is let go.
    protected static void Load(string scene)
    {
        MusicPlayer kept = Object.FindObjectOfType<MusicPlayer>();
        if (kept)
        {
            Object.Destroy(kept.gameObject);
        }
        RuntimeManager.instances.Clear();
        RuntimeManager.oneShots.Clear();
        Host.SetAxis("Horizontal", 0f);
        Host.SetAxis("Vertical", 0f);
        SceneManager.LoadScene(scene);
        Host.Step();
        Host.Step();
    }

    // The game as a player meets it: the splash, then the menu.
    protected static void LoadMenuFromSplash()
    {
        Load("SplashScreen");
        Host.Run(3.1f);
    }

    protected static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    // A serialized field, for objects that are hidden and so out of GameObject.Find's reach.
    protected static T Field<T>(object owner, string field)
    {
        for (System.Type type = owner.GetType(); ; type = type.BaseType)
        {
            FieldInfo found = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (found != null)
            {
                return (T)found.GetValue(owner);
            }
        }
    }

    protected static EventState Instance(string path)
    {
        return RuntimeManager.instances.Last(i => i.path == path);
    }

    protected static int OneShots(string path)
    {
        return RuntimeManager.oneShots.Count(s => s.path == path);
    }

    protected static void Touch(string a, string b)
    {
        Host.Touch(Get<Collider2D>(a), Get<Collider2D>(b));
        Host.Step();
    }

    protected static void Untouch(string a, string b)
    {
        Host.Untouch(Get<Collider2D>(a), Get<Collider2D>(b));
        Host.Step();
    }

    protected static void Press(string button)
    {
        Host.PressButton(button);
        Host.Step();
    }

    // Aims the mouse at a point in the world and clicks, as a hook shot is fired.
    protected static void FireAt(Vector3 target)
    {
        Host.SetMousePosition(Camera.main.WorldToScreenPoint(target));
        Host.PressMouseButton(0);
        Host.Step();
    }

    protected static void AssertAt(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.001f, $"expected ({expected.x}, {expected.y}), was ({actual.x}, {actual.y})");
    }
}
