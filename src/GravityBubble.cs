using UnityEngine;

public class GravityBubble : MonoBehaviour
{
	private PlayerMovement playerMovement;
	private bool playerInside;

	[SerializeField] private float gravityMod = 1f;
    // Start is called before the first frame update
    void Start()
    {
        // The first PlayerMovement found is cached, so this assumes a single player.
        playerMovement = FindObjectOfType<PlayerMovement>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // The bubble keys on the feet tag, so entry and exit follow the feet collider rather than
        // the whole body.
        if(collider.CompareTag("PlayerFeet"))
		{
			Debug.Log("Grav set, name: " + name + " " + Time.time);
			playerMovement.AreaGravity = gravityMod;
			playerInside = true;
		}
    }

	private void OnTriggerExit2D(Collider2D collider)
	{
		if (collider.CompareTag("PlayerFeet"))
		{
			Debug.Log("Gravity reset, name: " + name + " " + Time.time);
			// Exit writes 0 instead of restoring an earlier value. With overlapping bubbles,
			// leaving one zeroes gravity even while the player is still inside another.
			playerMovement.AreaGravity = 0f;
			playerInside = false;
		}
	}
}
