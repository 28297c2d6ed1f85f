/*
 * Handles the level complete dialog's buttons and resets the time scale to 1, because the dialog
 * opens with time at 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameCompleteScript : MonoBehaviour
{
    int currentLevel, currentMode;
    void OnStart()
    {

    }

    public void NextButtonClicked()
    {
		PlayClickSound();
        Time.timeScale = 1;
        currentMode = PlayerPrefs.GetInt("SelectedMode");
        // CurrentLevel defaults to 1. After level 9 the value becomes 10 and the main menu loads
        // instead of a level scene.
        currentLevel = PlayerPrefs.GetInt("CurrentLevel",1);
        currentLevel++;
        PlayerPrefs.SetInt("CurrentLevel", currentLevel);
        if (currentLevel < 10)
        {
            Application.LoadLevel("Level" + currentLevel);
        }
        else
        {
          Application.LoadLevel("MainMenu");
        }
		
		Debug.Log("Going to call level "+currentLevel);
    }

    public void HomeButtonClicked()
    {
		PlayClickSound();
		Time.timeScale = 1;
		Application.LoadLevel("MainMenu"); 
    }

    public void RestartButtonClicked()
    {
		Time.timeScale = 1;
		PlayClickSound();
		
    Application.LoadLevel(Application.loadedLevel);


    }
	
	void PlayClickSound(){
	
		if (PlayerPrefs.GetInt ("Sound") == 0) {
			GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		} else {
		}
	
	}
}
