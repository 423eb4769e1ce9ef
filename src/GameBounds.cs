using UnityEngine;

public class GameBounds : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.CompareTag("PlayerTag"))
        {
            // The player is killed when it leaves this trigger, so the trigger must enclose all
            // playable space. An object tagged PlayerTag without a PlayerStatus throws here.
            collider.GetComponent<PlayerStatus>().Death();
        }
    }
}
