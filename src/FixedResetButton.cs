using UnityEngine;

public class FixedResetButton : Interactables
{
	[SerializeField] GameObject resetMessage;
	[SerializeField] Transform teleportLocation;
	[SerializeField] CameraManager cameraManager;
	protected Animator anim;
	// Start is called before the first frame update
	void Start()
    {
        anim=GetComponent<Animator>();
	}

	//called on interact, it flashes a message to confirm the restoration of power to the elevator
	//and then teleports the player there.
	protected override void Interact()
	{
		resetMessage.SetActive(true);

		// The bounds are always Finish, so the teleport location must lie inside finishBounds.
		Teleporter.TeleportPlayer(teleportLocation.position, CameraManager.levelBounds.Finish);
	}

}
