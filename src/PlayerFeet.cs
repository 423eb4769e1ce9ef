using UnityEngine;

public class PlayerFeet : MonoBehaviour
{
	BoxCollider2D feetCollider;

	Guiderope guiderope;

	Transform playerTransform;
	PlayerMovement playerMovement;

    // Start is called before the first frame update
    void Start()
    {
		//I currently use this to simple update the position of the player
		//whenever they fall down a cliff. It needs to ignore ledge grabs right now
		// to avoid doing that incorrectly, so I run a check of the player grapple flag (which
		//activates and disables at certain points of the ledge grab animation).
        feetCollider = GetComponent<BoxCollider2D>();
		guiderope = FindObjectOfType<Guiderope>();
		// The feet are assumed to be a direct child of the player object.
		playerTransform = transform.parent;
		playerMovement = playerTransform.GetComponent<PlayerMovement>();
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
		// The standing point is saved when the feet leave ground, unless the player is grappled,
		// so a grapple or ledge grab does not store a mid-air spot.
		if (collider.CompareTag("Foreground") && !playerMovement.Grappled)
		{
			
			guiderope.UpdateStandingPosition(playerTransform.position);
		}
	}
}
