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
			// Leaving one of two overlapping bubbles gives the gravity of the one still around the
			// player; leaving the last one gives 0.
			playerInside = false;
			GravityBubble other = System.Array.Find(FindObjectsOfType<GravityBubble>(), bubble => bubble.playerInside);
			playerMovement.AreaGravity = other ? other.gravityMod : 0f;
		}
	}
}
