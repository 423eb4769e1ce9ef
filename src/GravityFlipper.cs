/*
 * When a collider tagged as the player enters this trigger, it sets the session's gravity flag to
 * the serialized value, and GameSession passes that flag on to PlayerMovement.
 */
using UnityEngine;

public class GravityFlipper : MonoBehaviour
{
    [SerializeField] bool gravityModifier;
    GameSession gameSession;
    // Start is called before the first frame update
    void Start()
    {
        gameSession = FindObjectOfType<GameSession>();
    }

	private void OnTriggerEnter2D(Collider2D collider)
	{
        if (collider.CompareTag("PlayerTag"))
        {
            gameSession.GravityEnabled = gravityModifier;
        }
	}
}
