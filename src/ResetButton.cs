using UnityEngine;
using cakeslice;

public class ResetButton : Interactables
{
	[SerializeField] protected Transform teleportLocation;
	[SerializeField] protected CameraManager cameraManager;
	[SerializeField] GameObject collectibleMapIcons;
	protected Animator anim;
	PlayerMovement playerMove;
	bool beenUsed;
    // Start is called before the first frame update
    void Start()
    {
        playerMove = FindObjectOfType<PlayerMovement>();
        anim=GetComponent<Animator>();
    }

	//The interact method is called by for the parent class. It enables the animator that causes the
	//button to flash, kills player movement momentarily then starts invokes a method to finish things
	//off!
	protected override void Interact()
	{
        
		
		// The outline is removed first because the button cannot be used twice, but the base
		// trigger handlers still touch the outline afterwards.
		Destroy(GetComponent<Outline>()); //Removes the ouline component once the button is used
		ActivateErrorMessage();
		anim.SetTrigger("flashButton");
		// The 0.5 s and 2 s delays put the freeze after the flash starts and the teleport after
		// the message. Both run in scaled time.
		Invoke("KillPlayerMove", 0.5f);
		Invoke("FinishTheJob", 2f);
		beenUsed = true;

	}
	//Method that provides temporary respite from player movement
	void KillPlayerMove()
	{
		playerMove.enabled = false;
        playerMove.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
	}
	//Teleports the player to the starting elevator in the void
	protected void FinishTheJob()
    {
        // Movement is turned back on before the teleport so PostTeleport's grapple reset works on
        // an enabled component.
        playerMove.enabled = true;
		
        // The offset is measured from this button and not from the player. This keeps the player's
        // position relative to the button when it arrives at the target.
        Vector3 translation = teleportLocation.position - transform.position;
		Teleporter.TranslatePlayer(translation, CameraManager.levelBounds.Void);
        collectibleMapIcons.SetActive(true);
	}
	//method called when asked which doors should be destroyed.
    public bool HasInteracted()
    {
        return beenUsed;
    }
}
