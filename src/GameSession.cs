using UnityEngine;
using UnityEngine.SceneManagement;

public class GameSession : MonoBehaviour
{
    [SerializeField] private GameObject pausePanel;
    [SerializeField] private GameObject mapPanel;
    [SerializeField] private MusicManager musicSystem;

    private PlayerMovement playerMovement;
    private bool mapActive;
    
    private bool gravityEnabled = true;

    /// <summary>
    /// Write-only, and it also sets the player's flag. It needs Start to have run first, because
    /// playerMovement is null until then.
    /// </summary>
    public bool GravityEnabled{ set { gravityEnabled = value; playerMovement.GravityEnabled = value; } }


    // Start is called before the first frame update
    void Start()
    {
        playerMovement = FindObjectOfType<PlayerMovement>();
    }

    // Update is called once per frame
    void Update()
    {
        //QUITS THE GAME//
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Quit has no effect in the editor, so Escape does nothing there.
            Application.Quit();
        }
        //PAUSES/UNPAUSES GAME//
        if (Input.GetButtonDown("Pause"))
        {
            PauseGame();
        }
        if (Input.GetButtonDown("MapToggle"))
        {
            // The map is a plain toggle and stays independent of pause, so it still opens while
            // time is stopped.
            mapActive = !mapActive;
            
            mapPanel.SetActive(mapActive);
        }
    }
    

    /// <summary>
    /// Reloading by build index restarts the current level. Static state such as the Collectible
    /// flags survives the reload unless it is reset separately.
    /// </summary>
    public static void RestartScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public static void LoadScene(int index)
    {
        SceneManager.LoadScene(index);
    }
    public static void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
    }

    //METHODS THAT ARE CALLED FROM EDITOR BUTTONS ONLY!
    public void EditorLoadScene(int index)
    {
        SceneManager.LoadScene(index);
        // Music is set right after the load is requested. This works only because the MusicManager
        // instance here is still alive when the call runs.
        musicSystem.GameStartedMusic();

    }

    public void EditorLoadScene(string name)
    {
        SceneManager.LoadScene(name);
    }

    /*method that pauses the time of the game and activates the
    *  pause panel so that it can be seen and the player can unpause
    *  using the buttons provided from the pause panel*/
    public void PauseGame()
    {
        
        // A time scale of zero freezes physics and Invoke timers, but Update still runs, so input
        // is still read while paused.
        Time.timeScale = 0;
        pausePanel.SetActive(true);
        musicSystem.PauseMenuSnapshotAppear();
    }
    /*Method that deactivates the pause menu and restarts the in game time
    *usually called from a button on the pause panel*/
    public void ResumeGame()
    {
        // This always sets the scale back to 1, so any other time scale set elsewhere is
        // overwritten.
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        musicSystem.PauseMenuSnapshotClosed();
    }
}
