using UnityEngine;

public class Teleporter : MonoBehaviour
{
	[SerializeField] private Transform endpoint;

	//Some Class variables used for the static teleporter methods
	private static PlayerMovement player;
	private static PlayerStatus playerStatus;
	private static Rigidbody2D playerRB;
	private static Guiderope guiderope;
	private static CameraManager cameraManager;
	
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
	//This method can be called by an object with a collider. If that collider is TAGGED as the
	//player then they will be teleported to the locationof the corresponding endpoint.
	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.CompareTag("PlayerTag"))
		{
			collider.transform.position = endpoint.position;
		}
	}

	//This method can be called by any object to teleport the player to a new position.
	//In addition we expect in the vast majority of cases, that the camera bounds will need
	//to change suddenly anyway so we also change the bounds using the same bounds names as 
	//they are listed in the CameraManager class.
	//It uses the same method as the collider based method.
	public static void TeleportPlayer(Vector3 newPosition, CameraManager.levelBounds newCameraBounds)
    {
		// The components are found lazily and cached in statics, and the check happens only while
		// player is null. After a scene reload the destroyed player reads as null, so the lookup
		// runs again.
		if (!player) { GetTheComponents(); }
		
		// The player is made immune before moving, so landing outside a trigger such as GameBounds
		// does not count as a death. PostTeleport clears immunity 0.1 s later.
		playerStatus.Immune = true;
		player.transform.position = newPosition;
		cameraManager.setNewBounds(newCameraBounds);

		PostTeleport();

	}

	/// <summary>
	/// This moves by an offset rather than to a point. For example, a player at (3,0) with a
	/// translation of (10,2) ends at (13,2).
	/// </summary>
	public static void TranslatePlayer(Vector3 translation, CameraManager.levelBounds newCameraBounds)
	{
		if (!player) { GetTheComponents(); }

		playerStatus.Immune = true;
		player.transform.position = player.transform.position + translation;
		cameraManager.setNewBounds(newCameraBounds);

		PostTeleport();

	}

	private static void GetTheComponents()
    {
		player = FindObjectOfType<PlayerMovement>();
		playerStatus = player.GetComponent<PlayerStatus>();
		guiderope = FindObjectOfType<Guiderope>();
		playerRB = player.GetComponent<Rigidbody2D>();
		cameraManager = FindObjectOfType<CameraManager>();

	}

	/// <summary>
	/// The guiderope is reset after the move, so it records the new position as the standing spot.
	/// Velocity and the grapple are cleared so the player does not carry momentum.
	/// </summary>
	private static void PostTeleport()
    {
		guiderope.ResetGuiderope();
		playerRB.velocity = Vector2.zero;
		player.HardResetGrapple();
		// Invoke runs on the PlayerStatus by method name, so renaming ResetImmunity breaks this
		// silently. The delay is counted in scaled time.
		playerStatus.Invoke("ResetImmunity", 0.1f);
	}

}
