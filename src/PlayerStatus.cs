/*
 * Handles player death and respawn. Touching a Lethal or Glitched object, or pressing the Suicide
 * button, kills the player unless immune. Death resets the grapple, freezes movement, stops sounds
 * and sets immunity. One second later the guide rope repositions the player and the respawn
 * animation plays; movement unfreezes a further second later. A blinking invulnerability period
 * then clears immunity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerStatus : MonoBehaviour
{
    [SerializeField]
    private GameObject glitchOverlay;
    [SerializeField]
    private MusicManager musicSystem;

    private PlayerMovement playerMovement;
    private Guiderope guiderope;
    private CapsuleCollider2D bodyCollider;
    private Animator anim;
    private SpriteRenderer spriteRenderer; 
    private GrapplingHook grapplingHook;
    private bool glitched;
    private bool immune;
    /// <summary>
    /// Static, so a single death count is shared by every instance for the whole play session.
    /// </summary>
    static int playerDeaths = 0;

    [SerializeField]
    private float blinkDuration = (1f / 12);
    [SerializeField]
    private float iFrameDuration = 2;

    private bool alive = true;

    public bool Immune
    {
        get
        {
            return immune;
        }
        set
        {
            immune = value;
        }
    }
    public bool Glitched
    {
        get
        {
            return glitched;
        }
        set
        {
            glitched = value;
            // Glitched mode turns off the capsule collider, shows the overlay and switches the
            // music manager into or out of its glitched state.
            bodyCollider.enabled = !value;
            glitchOverlay.SetActive(value);
            musicSystem.glitched(value); 
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        bodyCollider = GetComponent<CapsuleCollider2D>();
        playerMovement = GetComponent<PlayerMovement>();
        guiderope = FindObjectOfType<Guiderope>();
        anim = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        grapplingHook = FindObjectOfType<GrapplingHook>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Suicide"))
            Death();
    }
    
    /// <summary>
    /// Stay callbacks run on every physics step of contact, so a player still touching a hazard
    /// when immunity ends dies again.
    /// </summary>
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (!immune)
        {
            GameObject other = collision.gameObject;
            // Both Lethal and Glitched contacts are ignored while glitched.
            if (other.CompareTag("Lethal") && !glitched)
            {
                Death();
            }
            if (other.CompareTag("Glitched") && !glitched)
            {
                GlitchDeath();
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collider)
    {
        if (!immune)
        {
            GameObject other = collider.gameObject;
            if (other.CompareTag("Lethal") && !glitched)
            {
                Death();
            }
            if (other.CompareTag("Glitched") && !glitched)
            {
                GlitchDeath();
            }
        }
    }

    public void Death()
    {
        // StartDeathProcess sets immunity at once, so later contacts in the same death call
        // nothing.
        if (!immune)
        {
            StartDeathProcess();
            anim.SetTrigger("die");
            FMODUnity.RuntimeManager.PlayOneShot("event:/movement/death", transform.position);
        }
    }

    public void GlitchDeath()
    {
        if (!immune)
        {
            StartDeathProcess();
            anim.SetTrigger("dieGlitched");
            FMODUnity.RuntimeManager.PlayOneShot("event:/movement/death", transform.position);
        }
    }

    //The beginning sequence of the death between death animations.
    private void StartDeathProcess()
    {
        playerMovement.HardResetGrapple();
        playerMovement.Frozen = true;
        playerMovement.KillSFX();
        immune = true;
        // CompleteDeathProcess runs one second later, while the death animation plays.
        Invoke("CompleteDeathProcess", 1f);
    }

    //The completing sequence of the death between death animations.
    protected void CompleteDeathProcess()
    {
        playerDeaths++;
        // When the guide rope reports true, the hook re-checks the glitched state a second later;
        // otherwise glitched mode is cleared at once.
        if (guiderope.ResetPlayerPosition())
        {
            grapplingHook.Invoke("CheckGlitched", 1f);
        }
        else
        {
            Glitched = false;
        }
        anim.SetTrigger("respawn");
        // Gravity stays off until Unfreeze restores it together with movement one second later.
        playerMovement.GravityEnabled = false;
        playerMovement.Invoke("Unfreeze", 1f);
        StartCoroutine(iFrames());
    }

    //Contact invincibility method. Makes the player's sprite pop in and out of view.
    private IEnumerator iFrames()
    {
        WaitForSeconds delay = new WaitForSeconds(blinkDuration);
        // Visibility flips before its first use, so the first phase hides the sprite.
        bool visible = true;
        float finishTime = Time.time + iFrameDuration;
        Color defaultColor = spriteRenderer.color;
        // Color is a struct, so zeroing this copy's alpha leaves defaultColor intact.
        Color defaultTrans = spriteRenderer.color;
        defaultTrans.a = 0;
        while (Time.time < finishTime)
        {
            visible = !visible;
            if (visible)
            {
                spriteRenderer.color = defaultColor;
            }
            else
            {
                spriteRenderer.color = defaultTrans;
            }
            yield return delay;
        }
        // Immunity ends iFrameDuration after respawn. With the one-second death delay, that is
        // about 3 s after death at the default values.
        immune = false;
        spriteRenderer.color = defaultColor;
    }

    public static int GetTotalDeaths()
    {
        return playerDeaths;
    }

    public void ResetImmunity()
    {
        Immune = false;
    }
}
