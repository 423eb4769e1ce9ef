using UnityEngine;
using cakeslice;

public class StartingDoor : Interactables
{
	[SerializeField] GameObject resetButton;
	//This wiull Interact when the player hits it!
	//It calls the error message call from the parent class and activates the function/delayed removal
	// of the door if the player does this in time (prevents players from hiding in one of the corners for the whole
	//game!
	protected override void Interact()
	{
		Destroy(GetComponent<Outline>());
		ActivateErrorMessage();
		resetButton.SetActive(true);
        // Only this component is destroyed, not the GameObject. The delay outlasts the error
        // message by 0.1 s, so DisableErrorMessage still runs first.
        Destroy(this, errorMessageDuration + 0.1f);
	}
}
