using UnityEngine;

public class musicTriggerMelody : MonoBehaviour
{
    [SerializeField]
    private MusicManager musicSystem;

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Melody plays while the player is inside the zone and gameplay music resumes on leaving.
        if (other.transform.tag == "PlayerTag")
        {
            musicSystem.PlayMelody();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.transform.tag == "PlayerTag")
        {
            musicSystem.GameStartedMusic();
        }
    }
}
