using UnityEngine;
using cakeslice;
using FMOD.Studio;

public class Interactables : MonoBehaviour
{
	[SerializeField] protected GameObject errorMessage;  //The error message shown to the player
	[Header("Audio Settings")]
	[FMODUnity.EventRef]
	public string errorSFXEvent;
	Outline outline; //the ouline component
	EventInstance errorSFX;

	//For use with derived classes.
	protected bool interacted;
	bool active;
	/// <summary>
	/// The counter is static, so it is shared by every interactable. An error message is hidden
	/// only when all pending timers have expired.
	/// </summary>
	static int errorMessageCounter = 0; //used to show the error message only once
	int pendingMessages; //this object's part of the counter, handed back if it goes first
	[SerializeField] protected float errorMessageDuration = 2f; //How long the message shows in seconds.

	

	
	// Start is called before the first frame update
	void Start()
    {
        outline =GetComponent<Outline>();
        outline.eraseRenderer = true; //Turns off the outline renderer.

	}

	/// <summary>
	/// The outline is fetched again here in case a trigger fires before Start, because OnEnable
	/// runs earlier than Start.
	/// </summary>
	private void OnEnable()
	{
		//On trigger enter was acting goofy, so I moved this here to cover an edge case
		if (!outline) { outline = GetComponent<Outline>(); }
	}

	// Update is called once per frame
	void Update()
    {
		//Logic that checks if the player is in the area of the interactable and that the
		//interact button has been pressed. It then calls the derived Interact method for
		//the appropriate response and sets Interacted to true so that that only occurs once.
		if(active && Input.GetButtonDown("Interact") && !interacted)
        {
			// Interact runs only once per object because interacted is never cleared. Derived
			// classes therefore cannot be used again.
			Interact();
			interacted = true;

		}
          
    }
	//Checks if the player has triggered the active zone of the interactable, and if so enables the
	//outline so the player knows they can interact.
	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.CompareTag("PlayerTag"))
		{
			active = true;
			outline.eraseRenderer = false;
		}
	}
	//Checks if the player has left the active zone and if so turns off the outline.
	private void OnTriggerExit2D(Collider2D collider)
	{
		if (collider.CompareTag("PlayerTag"))
		{
			active=false;
			outline.eraseRenderer = true;
		}
	}
	//This is where the derived class code should be placed. This ensures there is a base
	//Interact method for cases where derived classes don't use it.
    protected virtual void Interact()
	{
		
	}
	//Called by derived classess, this method activates the error message method using a static
	//counter and removing the risk of things ending early due to overlapping calls
	protected void ActivateErrorMessage()
    {
		// Each call makes a new instance; the earlier one is stopped, and each is released so
		// that it is freed once it stops.
		errorSFX.stop(STOP_MODE.ALLOWFADEOUT);
		errorSFX = FMODUnity.RuntimeManager.CreateInstance(errorSFXEvent);
		errorMessageCounter++;
		pendingMessages++;
		errorMessage.SetActive(true);
		errorSFX.start();
		errorSFX.release();
		// Invoke resolves the method by name and uses scaled time, so pausing delays the hide.
		Invoke("DisableErrorMessage", errorMessageDuration);

	}
	//Only disables the error message if everything has finished. Also keeps track of active
	//error messages.
	protected void DisableErrorMessage()
	{
		errorMessageCounter--;
		pendingMessages--;
		// Because the counter is shared, each object hides only its own message, and only when the
		// global count reaches zero.
		if(errorMessageCounter == 0)
		{
			errorMessage.SetActive(false);
			errorSFX.stop(STOP_MODE.ALLOWFADEOUT);
		}
	}
	//A scene load drops the pending Invokes, so their part of the shared counter is given back here
	//or the next error message would never hide.
	private void OnDestroy()
	{
		errorMessageCounter -= pendingMessages;
	}

}
