using UnityEngine;

public class Collectible : MonoBehaviour
{
	[SerializeField] private Transform teleportTarget;
	[SerializeField] private CameraManager.levelBounds newBounds;
	public enum piece { rightPiece, leftPiece, ball };
	[SerializeField] private piece whichPiece;
	[SerializeField] private GameObject myResetButton;
	[SerializeField] private GameObject myMapIcon;
	[SerializeField] private GameObject myDoor;
	[SerializeField] private AudioClip audioClip;
	private AudioSource audioSource;
	[SerializeField] private MapController mapController;
	

	//Static flags to indicate the pieces have been collected
	private static bool collectedRight = false;
	/// <summary>
	/// These flags are static, so they outlive scene reloads until ResetCollection is called.
	/// </summary>
	private static bool collectedLeft = false;
	private static bool collectedBall = false;

	// Start is called before the first frame update
	void Start()
	{
		audioSource = GetComponent<AudioSource>();
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	

	private void OnTriggerEnter2D(Collider2D collider)
	{
		//Only the player can trigger this event. It then looks to see which piece has been collected and
		//takes the appropriate action.
		//If the ball, followed by both sides has been collected then the reset button is activated so
		//the user can start their escape!
		//If not then they are simply teleported to the required place.
		if (collider.CompareTag("PlayerTag"))
		{

			switch (whichPiece)
			{
				case piece.ball:
					collectedBall = true;
					break;
				case piece.leftPiece:
					collectedLeft = true;
					break;
				case piece.rightPiece:
					collectedRight = true;
					break;
			}
			// Only the collection that completes the set activates the button and skips the
			// teleport. Every earlier piece sends the player to its own target, whatever the order
			// of pickup.
			if (collectedBall && collectedLeft && collectedRight)
			{
				myResetButton.SetActive(true);
			}
			else
			{
				Teleporter.TeleportPlayer(teleportTarget.position, newBounds);
			}
			// The sound plays as a one-shot at this position, so it still finishes after this
			// object is destroyed.
			FMODUnity.RuntimeManager.PlayOneShot("event:/world/collecting_button", transform.position);
			myMapIcon.SetActive(false);
			// This lets the map follow the player again after a GlitchedDoor locked it.
			mapController.LockPosition = false;
			Destroy(gameObject);
			// The door is optional, so it is destroyed only when one is assigned.
			if (myDoor)
			{
				Destroy(myDoor);
			}
		}
	}

	//Resets the static class variables and should be called when the game restarts,
	//so the player gets the full reset experience.
	public static void ResetCollection()
    {
		collectedBall = false;
		collectedLeft = false;
		collectedRight = false;
    }
}
