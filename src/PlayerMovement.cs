/*
 * Drives a 2D player with walking, jumping and a grappling hook. Update reads input and steps the
 * animator, and FixedUpdate applies movement and clamps speed. The hook moves through three
 * states: firing, where the hook flies out; grappled, where a DistanceJoint2D holds the player and
 * the vertical axis climbs; and retracting, where the hook is steered back until ReachedPlayer
 * clears the flags. SetNewTarget enters the grappled state. The Rigidbody's gravity scale is
 * written only by GravityEnabled, which combines the initial gravity, the area gravity and the
 * grapple state.
 */
using UnityEngine;
using FMOD;

public class PlayerMovement : MonoBehaviour
{
    //audio event paths
    [Header("Audio Settings"), FMODUnity.EventRef]
    public string hookFireEvent;
    [FMODUnity.EventRef]
    public string walkingEvent;

    //Hook Launcher.
    [Header("Grappling Hook"), SerializeField]

    private float maxHookLength = 9f;
    [SerializeField]
    private float hookFireSpeed = 10f;
    [SerializeField]
    private float hookRetractSpeed = 4f;
    [SerializeField]
    private float climbSpeed = 1f;
    [SerializeField]
    private float tractorVisualSpeed = 1f;
    // Movement.
    [Header("Movement Settings"), SerializeField]
   

    private float moveSpeed = 4f;
    [SerializeField]
    private float jumpPower = 10f;
    [SerializeField]
    private float airborneMoveDampener = 0.1f;
    [SerializeField]
    private float maximumVelocity = 10f;
    //Components
    private Rigidbody2D rb;
    private GrapplingHook grapplingHook;
    private Rigidbody2D grapplingHookRigidbody;
    private Collider2D bodyCollider;
    private Collider2D feetCollider;
    private DistanceJoint2D joint;
    private LineRenderer lineRenderer;
    private Transform hookTransform;
    private Material ropeMaterial;
    private Animator anim;
    private Guiderope guiderope;
    private Camera cam;
    //SFX
    private FMOD.Studio.EventInstance hookFireSFX;
    private FMOD.Studio.EventInstance walkingSFX;
    //Input.
    private float horizontalInput;
    private float verticalInput;
    //Logic bools.
    private bool jumpTriggered;
    /// <summary>
    /// 0 means ready or on the ground, 1 rising after Jump, 2 falling. UpdateAnimator moves 1 to 2
    /// once vertical speed is no longer positive, and 2 to 0 on landing.
    /// </summary>
    private int jumpState;
    private bool grounded;
    /// <summary>
    /// Quadrant of the player around the hook, counterclockwise from upper right (1) to lower right
    /// (4); updated only while grappled.
    /// </summary>
    private int targetAngleQuadrant = 1;
    private bool grappleFiring;
    private bool grappleRetracting;
    private bool grappled;
    private bool gravityEnabled = true;
    private bool frozen;
    private bool currentlyWalking;

    //Misc.
    private float areaGravity = 1f;
    /// <summary>
    /// Gravity scale read from the Rigidbody at start; the effective scale is this value times
    /// areaGravity.
    /// </summary>
    private float initialGravity;
    /// <summary>
    /// Rope length last set by Climb.
    /// </summary>
    private float currentHookLength;


    /// <summary>
    /// A value of zero marks a void area: it sets the animator's void flag and turns gravity off.
    /// Any other value turns gravity on, which also applies the new multiplier through
    /// GravityEnabled.
    /// </summary>
    public float AreaGravity
    {
        set
        {
            areaGravity = value;
            if (value == 0f)
            {
                anim.SetBool("inVoid",true);
                GravityEnabled = false;
            }
            else
            {
                anim.SetBool("inVoid", false);
                GravityEnabled = true;
            }
        }
    }
    public bool GravityEnabled
    {
        get
        {
            return gravityEnabled;
        }
        set
        {
            gravityEnabled = value;
            // For example, an initial gravity of 2 and an area gravity of 0.5 give a scale of 1.
            // The scale is 0 while grappled, so the joint alone shapes the swing.
            rb.gravityScale = value && !grappled ? initialGravity * areaGravity : 0f;
        }
    }
    public bool Grappled
    {
        get
        {
            return grappled;
        }
        set
        {
            // On attach, the joint is sized to the current distance so the player is not pulled
            // in. The jump state and animation reset, the guide rope gets the hanging position,
            // the rope is drawn, and walking stops.
            if (value)
            {
                float currentDistance = Vector3.Distance(transform.position, hookTransform.position);
                joint.distance = currentDistance;
                anim.SetTrigger("RESET");
                jumpState = 0;
                guiderope.UpdateHangingPosition(hookTransform.position, currentDistance, transform.position - hookTransform.position);
                lineRenderer.enabled = true;
                UpdateLineRenderer();
                SetWalkState(false);
            }
            joint.enabled = value;
            grappled = value;
            // This must come after grappled is updated, because the GravityEnabled setter reads
            // grappled.
            GravityEnabled = !value;
        }
    }
    public bool Frozen
    {
        get
        {
            return frozen;
        }
        set
        {
            frozen = value;
            // Velocity is zeroed once here; FixedUpdate then skips Move while frozen. Gravity is
            // not changed by this setter.
            if (frozen)
                rb.velocity = Vector2.zero;
        }
    }


    void Start()
    {
        //Finds corresponding components.
        grapplingHook = FindObjectOfType<GrapplingHook>();
        grapplingHookRigidbody = grapplingHook.GetComponent<Rigidbody2D>();
        hookTransform = grapplingHook.transform;
        bodyCollider = GetComponent<CapsuleCollider2D>();
        feetCollider = GetComponentInChildren<BoxCollider2D>();

        rb = GetComponent<Rigidbody2D>();
        joint = GetComponent<DistanceJoint2D>();
        lineRenderer = GetComponentInChildren<LineRenderer>();
        joint.distance = maxHookLength + 1f;
        // Read before anything changes gravityScale, since GravityEnabled derives every later
        // scale from it.
        initialGravity = rb.gravityScale;
        ropeMaterial = lineRenderer.material;
        anim = GetComponent<Animator>();
        guiderope = FindObjectOfType<Guiderope>();
        cam = Camera.main;

        hookFireSFX = FMODUnity.RuntimeManager.CreateInstance(hookFireEvent);
        walkingSFX = FMODUnity.RuntimeManager.CreateInstance(walkingEvent);
        // The walking loop plays at 20% of the saved SFX volume, read once at start.
        walkingSFX.setVolume(PlayerPrefsManager.GetMasterSFXVolume() * 0.2f);
}

    void Update()
    {
        CheckInput();
        if(!frozen)
        {
            HandleInput();
            UpdateAnimator();
        }
       
        // Hook tracking runs whether or not the player is frozen.
        if (grappleFiring || grappleRetracting)
        {
            TrackGrapplingHook();
        }
        
    }

    void FixedUpdate()
    {
        if(!frozen)
        {
            Move();
            //Ensures that the player's velocity never exceeds the maximum velocity.
            if (rb.velocity.magnitude >= maximumVelocity)
            {
                // Keeps the direction and trims the length: a velocity of (8, 8), magnitude about
                // 11.3, with a maximum of 10 becomes about (7.07, 7.07).
                rb.velocity = rb.velocity.normalized * maximumVelocity;
            }
        }
        
    }

    private void HandleInput()
    {
        //Jumps if jump condition has ben met.
        if (jumpTriggered)
        {
            // The jump itself lands 0.25 seconds later so the jump-start animation plays first;
            // ResetJumpState can cancel it during that wait.
            Invoke("Jump", 0.25f);
            anim.SetTrigger("jumpStart");
            jumpTriggered = false;
        }
        if (grappled)
        {
            Climb();
            CheckTargetAngle();
            Vector2 offset = ropeMaterial.mainTextureOffset;
            offset.x += tractorVisualSpeed * Time.deltaTime;
            ropeMaterial.mainTextureOffset = offset;
            // The fire sound is stopped with a fade on every grappled frame, which ends the sound
            // started by FireGrapple.
            hookFireSFX.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        }
    }

    //Extends or shortens rope via vertical movement; Vertical axis is both the Up arrow and Down arrow keys.  
    private void Climb()
    {
        // Positive vertical input shortens the rope: with input 1, climbSpeed 1 and a 0.02 s
        // frame, the joint shrinks by 0.02.
        float offset = verticalInput * Time.deltaTime * climbSpeed;
        float newDistance = joint.distance - offset;
        // The length is capped by the maximum hook length and by the current distance plus one.
        // For example, at a distance of 5 and a joint length of 7, the result is 6, which limits
        // slack when lowering.
        currentHookLength = Mathf.Min(newDistance, maxHookLength, (Vector3.Distance(transform.position, hookTransform.position) + 1));
        joint.distance = currentHookLength;

        //Adds velocity to the player to simulate climbing. Disables the joint to ensure that player's movement isn't hindered.
        if (verticalInput != 0f)
        {
            rb.AddForce(Vector2.zero);
            joint.enabled = false;
            Vector2 hookToPlayerDirection = transform.position - hookTransform.position;
            hookToPlayerDirection.Normalize();
            // Offset is positive when climbing up, so the velocity change points from the player
            // toward the hook; climbing down pushes the player away from it.
            rb.velocity += hookToPlayerDirection * -offset;
            joint.enabled = true;
        }
    }

    //Move the player body horizontally; angular if on rope.
    private void Move()
    {
        if (!grappled)
        {
            // Horizontal control applies on the ground, or in the air only when gravity is on and
            // area gravity is above zero; in a void the player drifts.
            if (grounded || gravityEnabled && areaGravity > Mathf.Epsilon)
            {
                // On the ground the input sets horizontal speed directly. In the air it adds a
                // damped amount to the current speed, such as 4 * 0.1 = 0.4 per physics step at
                // full input.
                float speed = grounded ? horizontalInput * moveSpeed :
                    rb.velocity.x + horizontalInput * moveSpeed * airborneMoveDampener;
                rb.velocity = new Vector2(speed, rb.velocity.y);

                //Changes direction Player is facing.
                if(Mathf.Abs(horizontalInput) > Mathf.Epsilon)
                {
                    Vector3 playerScale = transform.localScale;
                    // Keeps the scale's size and takes only its sign from the input, so the sprite
                    // faces the direction of travel.
                    playerScale.x = Mathf.Abs(transform.localScale.x) * Mathf.Sign(horizontalInput);
                    transform.localScale = playerScale;
                }
            }
        }
        else
        {
            Vector2 playerToHookDirection = (hookTransform.position - transform.position);
            // Rotating the hook direction (x, y) to (y, -x) gives the swing tangent. With the hook
            // straight above at (0, 1), the tangent is (1, 0), so right input pushes right.
            Vector2 perpendicularDirection = new Vector2(playerToHookDirection.y, -playerToHookDirection.x).normalized;
            rb.velocity = rb.velocity + perpendicularDirection * horizontalInput * moveSpeed * airborneMoveDampener;
        }
    }

    //Jumps upwards.
    private void Jump()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/movement/jump", transform.position);
        rb.velocity = new Vector2(rb.velocity.x, jumpPower);
        jumpState = 1;
        SetWalkState(false);
    }

    //Checks keyboard and mouse inputs.
    private void CheckInput()
    {
        horizontalInput = Input.GetAxis("Horizontal");
        verticalInput = Input.GetAxis("Vertical");

        // Grounded means the feet collider touches any collider on the Foreground layer.
        grounded = feetCollider.IsTouchingLayers(LayerMask.GetMask("Foreground"));

        if (Input.GetButtonDown("Jump") && !frozen)
        {
            // Pressing jump while grappled does not jump: it releases the joint and starts pulling
            // the hook back.
            if (grappled)
            {
                grappleFiring = false;
                grapplingHook.Retracting = true;
                grappleRetracting = true;
                Grappled = false;
            }
            else if (!jumpTriggered && jumpState == 0 && grounded)
                jumpTriggered = true;
        }

        // A new hook fires only when it is fully idle: not attached, returning or in flight.
        if (Input.GetMouseButtonDown(0) && !grappled && !grappleRetracting && !grappleFiring && !frozen)
        {
            FireGrapple();
        }
        
    }

    //Fires the grappling hook from player to towards the mouse cursor.
    private void FireGrapple()
    {
        Vector2 playerToCursorDirection = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition)
            - (Vector2)transform.position;
        playerToCursorDirection.Normalize();
        //Global offset
        grapplingHookRigidbody.transform.position = transform.position + (Vector3)playerToCursorDirection;
        grapplingHookRigidbody.velocity = playerToCursorDirection * hookFireSpeed + rb.velocity;

        grappleFiring = true;
        grapplingHook.Firing = true;

        lineRenderer.enabled = true;
        UpdateLineRenderer();
        ropeMaterial.mainTextureOffset = Vector2.zero;

        hookFireSFX.start();
    }

    //Pulls the grappling hook back towards the player while retracting, or starts retracting once it exceeds the maximum hook length.
    private void TrackGrapplingHook()
    {
        if (grappleRetracting)
        {
            // Steers the hook toward the player at the retract speed plus the player's velocity,
            // so it can catch a moving player. This continues until ReachedPlayer clears the flag.
            grapplingHookRigidbody.velocity = ((Vector2)transform.position - (Vector2)hookTransform.position).normalized
                * hookRetractSpeed + rb.velocity;
            hookFireSFX.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        }
        else if (Vector2.Distance(transform.position, hookTransform.position) >= maxHookLength 
            && !grappled)
        {
            // A hook that flies past the maximum length without attaching is stopped and switched
            // to retracting.
            grapplingHookRigidbody.velocity = Vector2.zero;
            grapplingHook.Firing = false;
            grappleFiring = false;
            grapplingHook.Retracting = true;
            grappleRetracting = true;
        }
        UpdateLineRenderer();
    }

    //Checks the angle between the player and the hook quadrant-wise from the hook's perspective.
    private void CheckTargetAngle()
    {
        // Ties fall to the left-hand and lower quadrants: equal x counts as 2 or 3, and equal y
        // counts as 4 or 3.
        if(transform.position.x > hookTransform.position.x)
        {
            if(transform.position.y > hookTransform.position.y)
            {
                targetAngleQuadrant = 1;
            }
            else
            {
                targetAngleQuadrant = 4;
            }
        }
        else
        {
            if(transform.position.y > hookTransform.position.y)
            {
                targetAngleQuadrant = 2;
            }
            else
            {
                targetAngleQuadrant = 3;
            }
        }
        UpdateLineRenderer();
    }

    //A method that updates the animation states, such as between falling, jumping, and idling.
    private void UpdateAnimator()
    {
        // Walking starts only on the ground and not grappled, but it stops whenever the horizontal
        // input returns to zero.
        if (Mathf.Abs(horizontalInput) > Mathf.Epsilon)
        {
            if(!currentlyWalking && grounded && !grappled)
            {
                SetWalkState(true);
            }
        }
        else
        {
            if(currentlyWalking)
            {
                SetWalkState(false);
            }
        }

        // Walking is suppressed throughout a jump; landing plays the landing sound once, when the
        // state returns to 0.
        if (jumpState == 1)
        {
            if (rb.velocity.y <= 0f)
            {
                jumpState = 2;
                anim.SetTrigger("jumpFall");
            }
            if (currentlyWalking)
            {
                SetWalkState(false);
            }
        }
        else if (jumpState == 2)
        {
            if (currentlyWalking)
            {
                SetWalkState(false);
            }
            if (grounded)
            {
                jumpState = 0;
                anim.SetTrigger("jumpFinish");
                FMODUnity.RuntimeManager.PlayOneShot("event:/movement/land_1", transform.position);
               
            }
        }
    }

    private void SetWalkState(bool isWalkingNow)
    {
        currentlyWalking = isWalkingNow;
        anim.SetBool("isRolling", isWalkingNow);
        if (isWalkingNow)
            walkingSFX.start();
        else
            walkingSFX.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);

    }
    private void UpdateLineRenderer()
    {
        // Index 0 is the hook end and index 1 is the player end; both are refreshed each time,
        // since either may have moved.
        lineRenderer.SetPosition(1, transform.position);
        lineRenderer.SetPosition(0, hookTransform.position);
    }

    //Set grappling state to true via grappling hook script.
    public void SetNewTarget()
    {
        Grappled = true;
    }

    //Sets grappling mechanic status bools to false on arrival.
    public void ReachedPlayer()
    {
        grappleRetracting = false;
        grappleFiring = false;
        lineRenderer.enabled = false;
    }

    //Hard sets hook and player to the modified positions assigned by Guiderope.
    public void ResetPlayerGrappled(Vector3 newHookPosition, Vector3 newPlayerPosition)
    {
        // Sets both transforms directly without touching velocities or the joint.
        transform.position = newPlayerPosition;
        grapplingHook.transform.position = newHookPosition;
    }

    //Provides grappled state to respawn coroutine.
    public void RespawnSetGrappled()
    {
        // Re-attaches only if the guide rope reports the player as hanging.
        if (guiderope.IsHanging())
            Grappled = true;
    }
    public void ResetJumpState()
    {
        // Cancels the pending Jump only in state 0, that is, during the 0.25 s wind-up before Jump
        // runs.
        if (jumpState == 0)
        {
            CancelInvoke("Jump");
            anim.SetTrigger("RESET");
        }
    }
    public void Unfreeze()
    {
        Frozen = false;
        // Restores gravity that was switched off during respawn, together with unfreezing.
        GravityEnabled = true;
    }
    //Hard reset grappling hook status.
    public void HardResetGrapple()
    {
        // Setting Grappled to false releases the joint and restores gravity but leaves the rope
        // drawn, so the renderer and flags are cleared here as well.
        Grappled = false;
        grappleFiring = false;
        grappleRetracting = false;
        lineRenderer.enabled = false;
        grapplingHook.HardResetGrapple();
        hookFireSFX.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
    }
    public void KillSFX()
    {
        hookFireSFX.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        walkingSFX.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
    }
    private void OnDestroy()
    {
        KillSFX();
        // Sounds are stopped before their FMOD instances are released.
        hookFireSFX.release();
        walkingSFX.release();
    }
}
