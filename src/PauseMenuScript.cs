using UnityEngine;

public class PauseMenuScript : MonoBehaviour {

	public static bool isGamePaused;

	/// <summary>
	/// Starts the level, which loads frozen, and resumes it after a pause.
	/// </summary>
	public void ResumeButtonClicked(){
		isGamePaused = false;
		GameplayScript.isGameStarted = true;
		Time.timeScale = 1;
		GameplayScript gameplay = FindObjectOfType<GameplayScript>();
		gameplay.pausedialouge.SetActive(false);
		gameplay.ShowGameButtons();
	}
}
