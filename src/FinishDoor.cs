using UnityEngine;
using UnityEngine.SceneManagement;

public class FinishDoor : Interactables
{
	//On interact, the player's sound effects are stopped and the finish
	//scene (last scene) is loaded.
	protected override void Interact()
	{
		FindObjectOfType<PlayerMovement>().KillSFX();
		// The last scene in the build settings must be the finish scene.
		SceneManager.LoadScene(SceneManager.sceneCountInBuildSettings - 1);
	}


}
