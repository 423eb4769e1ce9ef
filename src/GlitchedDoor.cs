using UnityEngine;

public class GlitchedDoor : MonoBehaviour
{
	[SerializeField] private Transform targetLocation;
	[SerializeField] private CameraManager.levelBounds newBounds;
	[SerializeField] MapController mapController;

	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	//This method is called on hit by the grappling hook. It then teleports the player to the
	//position and bounds listed in the editor.
	public void TakeMeThere()
    {

		// The map is locked before teleporting. A Collectible unlocks it again later.
		mapController.LockPosition = true;
		// The new bounds must contain the target, or the camera will clamp away from the player.
		Teleporter.TeleportPlayer(targetLocation.position, newBounds);
		
	}
}
