/*
 * Holds the exit dialog and turns it off on HideExitDialog.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {

	public GameObject ExitDialog;

	public void HideExitDialog(){
		ExitDialog.SetActive(false);
	}
}
