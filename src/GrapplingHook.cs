using UnityEngine;

public class GrapplingHook : MonoBehaviour
{
	PlayerMovement playerMovement;
	PlayerStatus playerStatus;

	Rigidbody2D rb;
	CircleCollider2D myColl;

	/// <summary>
	/// Firing and retracting are written only through the setters, so collisions are checked
	/// against the current trajectory.
	/// </summary>
	bool firing = false; //The hook is in it's forward trajectory
	bool retracting = false; //The hook is on it's return trajectory

    public bool Firing { set => firing = value; }
    public bool Retracting { set => retracting = value; }

    // Start is called before the first frame update
    void Start()
    {
        playerMovement = FindObjectOfType<PlayerMovement>();
        playerStatus = playerMovement.GetComponent<PlayerStatus>();

		rb = GetComponent<Rigidbody2D>();
		myColl = GetComponent<CircleCollider2D>();
        
    }

	private void OnTriggerEnter2D(Collider2D collider)
	{
		//If the hook is traveling towards an anchor point..
		if (firing)
		{
			

			//Different grapple behaviours for different tags.
			switch (collider.tag)
			{
				
				//The glitched tag towardsits collider will cause the hook to stick to the surface and share the players'
				//glitch state to all surreounding glitch tags
				case "Glitched":
					playerStatus.Glitched = true;
					rb.velocity = Vector2.zero;
					Firing = false;
					playerMovement.SetNewTarget();
					break;
				//Not glitched? then just stick anyway and set the target as the new traectory for the player.
				case "Foreground":
					rb.velocity = Vector2.zero;
					Firing = false;
					playerMovement.SetNewTarget();
					break;
				//These doors are teal on every level. Don't fly through the doors, call the method
				//on the target door to send the player to the new level or region.
				case "GlitchedDoor":
					// The door case leaves firing true, so the hook keeps travelling after the
					// teleport until PostTeleport resets it.
					collider.GetComponent<GlitchedDoor>().TakeMeThere();
					break;

				default:
					break;
			}

		}
		
		//On the return path the hook homes in on the player magnet, which gives
		//slightly more precision for the player.
		if (retracting && collider.CompareTag("PlayerSecret"))
		{
			collider.GetComponentInParent<PlayerMovement>().ReachedPlayer();
            Retracting = false;
			rb.velocity = Vector2.zero;
            playerStatus.Glitched = false;
        }
	}

	//just a hard reset for the hook, it resets the flags for movement, kills any active velocity and moves it
	//to hook on the player.
    public void HardResetGrapple()
    {
        Firing = false;
		Retracting = false;
        rb.velocity = Vector2.zero;
		// The hook snaps to the player object that holds PlayerStatus, not to the magnet child.
		transform.position = playerStatus.transform.position;
    }

	//Typically used after exiting a glitched wall, it checks the collider associated with the hook mesh
	//if it's not touching any glitched layered walls it deactivates the glitch flag.
    public void CheckGlitched()
    {
        // The mask is looked up by layer name, so renaming ForegroundGlitched makes this always
        // false.
        playerStatus.Glitched = myColl.IsTouchingLayers(LayerMask.GetMask("ForegroundGlitched"));
    }
}
