/*
 * Tells the music manager to play the level-one music when a collider tagged PlayerTag enters this
 * trigger.
 */
using UnityEngine;

public class musicTriggerLevel1 : MonoBehaviour
{
    [SerializeField]
    private MusicManager musicSystem;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "PlayerTag")
        {
            musicSystem.PlayLevelOne();
        }
    }
}
