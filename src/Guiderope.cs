using UnityEngine;

public class Guiderope : MonoBehaviour
{
	private PlayerMovement playerMovement;
	private Transform player;
	private Rigidbody2D playerRigidbody;
	private bool hangingGuiderope;
	private Vector3 lastHookPosition;
	private float lastHangingDistance;
	private Vector3 lastHitDirection;
	private Vector3 lastStandingPosition;

	[SerializeField] private int numberOfHangingDeaths;
	[SerializeField] private int allowedHangingDeaths = 5;

	// Start is called before the first frame update
	void Start()
	{
        playerMovement = FindObjectOfType<PlayerMovement>();
		
		player = playerMovement.transform;
		playerRigidbody = player.GetComponent<Rigidbody2D>();
		lastHookPosition = transform.position;
		lastStandingPosition = player.position;
		// The defaults make a hanging reset before any grapple land 1 unit above the hook's
		// starting point.
		lastHangingDistance = 1;
		lastHitDirection = Vector3.up;
		
	}

	// Update is called once per frame
	void Update()
	{
		
				
	}

	public void UpdateHangingPosition(Vector3 newPosition, float newDistance, Vector3 directionOfHit)
	{
		hangingGuiderope = true;
		lastHookPosition = newPosition;
		lastHangingDistance = newDistance;
		lastHitDirection = directionOfHit.normalized;
		// The guide is placed along the hit direction. For example, hook (0,5), direction (0,-2)
		// and distance 3 give (0,2).
		transform.position = lastHookPosition + lastHitDirection * lastHangingDistance;

	}

	/// <summary>
	/// This overload keeps the previous hit direction and does not move the guide.
	/// </summary>
	public void UpdateHangingPosition(Vector3 newPosition, float newDistance)
    {
		hangingGuiderope = true;
		lastHookPosition = newPosition;
		lastHangingDistance = newDistance;

	}


	//This method is used to update the last standing position of the player. It incldues a little method
	//where ithe player can't fall 5 times while using the grappling hook for hanging at the same location
	//before they are just placed up 2 units on the platform they tried to grapple from.
	public void UpdateStandingPosition(Vector3 newPosition)
	{
		// Touching ground clears the hanging-death count and switches resets to standing mode.
		numberOfHangingDeaths = 0;
		hangingGuiderope = false;
		lastStandingPosition = newPosition;
	}

	//This method resets the player to their grapple location or standing position.
	//It returns a flags that indicates if the player was hanging before, which
	//can be used to play a special sound!
	public bool ResetPlayerPosition()
    {
		bool returnFlag = hangingGuiderope;

        if (hangingGuiderope)
        {
            numberOfHangingDeaths++;
            // The end point uses the same formula as the three-argument update, so it matches the
            // guide's position.
            Vector3 endPoint = lastHookPosition + lastHitDirection * lastHangingDistance;
            playerMovement.ResetPlayerGrappled(lastHookPosition, endPoint);

            // After allowedHangingDeaths resets in a row (5 by default) the next reset uses the
            // standing position instead. This stops the player from getting caught in a loop of
            // hanging deaths.
            if (numberOfHangingDeaths >= allowedHangingDeaths)
            {
                hangingGuiderope = false;

                numberOfHangingDeaths = 0;
                Debug.Log("Reset guiderope state to standing due to excessive deaths");
            }
        }

        else
        {
            playerMovement.HardResetGrapple();
            // The player lands 2 units above the last standing point, clear of the ledge that was
            // left.
            player.position = lastStandingPosition + Vector3.up * 2;
           
        }
		
		// Velocity is cleared for both reset modes, so falling speed is never carried over.
		playerRigidbody.velocity = Vector3.zero;
		return returnFlag;

	}

	//This method is called by teleporter to reset the positions of the player and
	//grappling hook.
	public void ResetGuiderope()
    {
        hangingGuiderope = false;
        numberOfHangingDeaths = 0;
        // The new standing position is the player's current position, so Teleporter must move the
        // player before calling this.
        lastStandingPosition = player.position;
    }

	public bool IsHanging()
    {
		return hangingGuiderope;
    }
}
