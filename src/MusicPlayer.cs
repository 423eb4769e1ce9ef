/*
 * Keeps one looping music object alive across scene loads and picks the clip whose array index
 * matches each scene's build index. Volume follows the saved music setting. The scene-loaded
 * handler is subscribed only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicPlayer : MonoBehaviour
{
    [SerializeField]
    private AudioClip[] clipArray;

    private AudioClip currentClip;
    private AudioSource audioSource;
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        audioSource = GetComponent<AudioSource>();
    }

    // Start is called before the first frame update
    void Start()
    {
        audioSource.loop = true;
        int currentSceneIndex = SceneManager.GetActiveScene().buildIndex;
        // clipArray must have an entry for every build index; an empty entry leaves the source
        // without a clip.
        currentClip = clipArray[currentSceneIndex];
        AdjustVolume(PlayerPrefsManager.GetMasterMusicVolume());
        if (currentClip)
        {
            audioSource.clip = currentClip;
            audioSource.Play();
        }
    }

    private void OnEnable()
    {
      SceneManager.sceneLoaded += OnSceneLoaded;
       
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        
    }

    void Update()
    {
        
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if(scene.name == "MainLevel")
        {
            Destroy(gameObject);
        }
        AudioClip newClip = clipArray[scene.buildIndex];
        // Playback restarts only when the clip changes, so consecutive scenes sharing a clip play
        // on without a gap.
        if (newClip && newClip != currentClip)
        {
            audioSource.clip = newClip;
            currentClip = newClip;
            audioSource.Play();
        }
    }

    public void AdjustVolume(float volume)
    {
        // Scaled to 40%, so a setting of 0.5 gives a volume of 0.2.
        audioSource.volume = volume * .4f;
    }
}
