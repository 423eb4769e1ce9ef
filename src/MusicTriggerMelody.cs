/*
 * Switches the music manager to the melody while the player is inside this trigger, and back to
 * the game-started music on exit.
 */
using UnityEngine;

public class musicTriggerMelody : MonoBehaviour
{
    [SerializeField]
    private MusicManager musicSystem;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "PlayerTag")
        {
            musicSystem.PlayMelody();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "PlayerTag")
        {
            musicSystem.GameStartedMusic();
        }
    }
}
