/*
 * Keeps the camera inside one of five serialized polygon colliders by setting the bounding shape
 * of the scene's Cinemachine confiner. The setNewBounds method picks the collider by enum value,
 * and Teleporter calls it right after moving the player.
 */
using UnityEngine;
using Cinemachine;

public class CameraManager : MonoBehaviour
{
    [Header("Level boundaries")]
    [SerializeField] private PolygonCollider2D startBounds;
    [SerializeField] private PolygonCollider2D voidBounds;
    [SerializeField] private PolygonCollider2D keyzone1Bounds;
    [SerializeField] private PolygonCollider2D keyzone2Bounds;
    [SerializeField] private PolygonCollider2D finishBounds;
    
    private CinemachineConfiner confiner;
   

    public enum levelBounds
    {
		Start,
		Void,
		Keyzone1,
		Keyzone2,
		Finish

	}

	// Start is called before the first frame update
	void Start()
    {
        // The confiner is looked up once in Start, so setNewBounds relies on Start having run and
        // on a confiner existing in the scene.
        confiner = FindObjectOfType<CinemachineConfiner>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void setNewBounds(levelBounds newBounds)
    {
        // Each enum value maps to one serialized collider. Any value outside the list falls to
        // default and leaves the current bounds as they were.
        switch (newBounds)
        {
			case levelBounds.Start:
				confiner.m_BoundingShape2D = startBounds;
				break;
			case levelBounds.Void:
				confiner.m_BoundingShape2D = voidBounds;
				break;
			case levelBounds.Keyzone1:
				confiner.m_BoundingShape2D = keyzone1Bounds;
				break;
			case levelBounds.Keyzone2:
				confiner.m_BoundingShape2D = keyzone2Bounds;
				break;
			case levelBounds.Finish:
				confiner.m_BoundingShape2D = finishBounds;
				break;
			default:
				break;

        }
    }
}
