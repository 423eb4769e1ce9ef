/*
 * Each frame, checks whether the player's capsule touches the LevelBounds layer. It sets the
 * parent PlayerMovement's area gravity to 1 while touching and to 0 when not.
 */
using UnityEngine;

public class PlayerGravitySensor : MonoBehaviour
{
	private CapsuleCollider2D coll;
	private PlayerMovement playerMove;
	private bool gravityEnabled;
	// Start is called before the first frame update
	void Start()
    {
        coll=GetComponent<CapsuleCollider2D>();
        playerMove=GetComponentInParent<PlayerMovement>();
        gravityEnabled = true;

	}

    // Update is called once per frame
    void Update()
    {
        if (coll.IsTouchingLayers(LayerMask.GetMask("LevelBounds")))
        {
            // The flag remembers the last state, so AreaGravity is written only when contact
            // changes. For example, leaving the bounds writes 0 once, not every frame.
            if (!gravityEnabled)
            {
                gravityEnabled = true;
                playerMove.AreaGravity = 1f;
            }
        }
        else if (gravityEnabled)
        {
            gravityEnabled = false;
            playerMove.AreaGravity = 0f;
        }

    }
}
