/*
 * Called from an animation event, this closes the open dialog in the main menu or vehicle
 * selection scene, but only after a dialog button has set IsExit.
 */
using UnityEngine.UI;
using UnityEngine;

public class AnimationEventHandler : MonoBehaviour {
	
	public static bool IsExit = false;

	public void HideExitDialog(){
		if (IsExit) {
			if(Application.loadedLevelName.Equals("MainMenu")){
				FindObjectOfType<MainMenuScript>().HideExitDialog();	
			}else if(Application.loadedLevelName.Equals("VehicleSelection")){
				FindObjectOfType<BusSelectionScriptNew>().HideDialog();
			}
			IsExit = false;
		}
	}
}
