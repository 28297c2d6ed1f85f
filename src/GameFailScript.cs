/*
 * Handles the fail dialog's buttons: restart reloads the current scene, and home shows a Unity ad
 * if one is ready and then loads the main menu. Both reset the paused time scale.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameFailScript : MonoBehaviour
{

    public void RestartButtonClicked()
    {	
		Time.timeScale = 1;
		 PlayClickSound();
		Application.LoadLevel(Application.loadedLevel);
				
    }

    public void HomeButtonClicked()
    {
		PlayClickSound();
		Time.timeScale = 1;
		
		if (UnityEngine.Advertisements.Advertisement.IsReady()){
			UnityEngine.Advertisements.Advertisement.Show();
		}
		
		Application.LoadLevel("MainMenu");
    }
	
	void PlayClickSound(){
		if (PlayerPrefs.GetInt ("Sound") == 0) {
			GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		} else {
		}
	}
}
