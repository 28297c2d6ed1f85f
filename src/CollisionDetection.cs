/*
 * Ends a run when the vehicle enters the finish trigger or touches a crash plane.
 * GameplayScript.isGameComplete guards each path, so only the first ending counts. Both endings
 * drop the camera target, hide the controls and run the same timed steps: at 1.5 s the result
 * banner gives way to a please-wait overlay, at 3 s an interstitial ad shows, and at 5 s
 * GameplayScript opens the complete or fail dialog.
 */
using EVP;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
public class CollisionDetection : MonoBehaviour
{
	AudioSource checkPointSound;
	
    void Start()
    {
        GameplayScript.isGameComplete = false;
		checkPointSound = GameObject.Find("CheckPointSound").GetComponent<AudioSource>();
    }

    // Update is called once per frame

    void Update()
    {

    }

    /// <summary>
    /// Each checkpoint is deactivated on entry, so its sound plays only once.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "FinishPoint" && !GameplayScript.isGameComplete)
        {
            GameplayScript.isGameComplete = true;
            GameComplete();
        }
        if (collider.tag == "checkpoint")
        {
            collider.gameObject.SetActive(false);
			checkPointSound.Play();			
        }
        if (collider.tag == "CrashPlane" && !GameplayScript.isGameComplete)
        {
            Debug.Log(collider.gameObject.tag);
            GameplayScript.isGameComplete = true;
            GameFail();
        }
    }
	void OnCollisionEnter(Collision collider)
    {
		
        if (collider.gameObject.tag == "CrashPlane" && !GameplayScript.isGameComplete)
        {
            Debug.Log(collider.gameObject.tag);
            GameplayScript.isGameComplete = true;
            GameFail();
        }
    }
    //For Game Complete
    void GameComplete()
    {
		Camera.main.GetComponent<VehicleCameraController>().target = null;
		 GameObject.Find("LevelComplete").GetComponent<Image>().enabled = true;
		 GameObject.Find("Controls").SetActive(false);
		Invoke ("PleaseWait", 1.5f);
		Invoke("AdsCalling" , 3);
		Invoke ("ShowCompleteDialog" , 5);
		
    }
	void ShowCompleteDialog(){
		WaitImageStatus(false);
		FindObjectOfType<GameplayScript>().ShowGameComplete();		
	}

    //For Game Fail
    public void GameFail()
    {
		
		// A fail clears all three camera targets, while a completion clears only target.
		Camera.main.GetComponent<VehicleCameraController>().target = null;
		Camera.main.GetComponent<VehicleCameraController>().targetFixedPosition = null;
		Camera.main.GetComponent<VehicleCameraController>().targetfrontPOS = null;
		GameObject.Find("Controls").SetActive(false);
		Invoke ("PleaseWait", 1.5f);
		Invoke("AdsCalling" , 3);
		Invoke ("ShowGameFailDialog" , 5);
		

    }

	/// <summary>
	/// Hides the overlay and opens GameplayScript's fail dialog, which pauses time and plays the
	/// fail sound.
	/// </summary>
	void ShowGameFailDialog(){	
		WaitImageStatus(false);
		FindObjectOfType<GameplayScript>().ShowGameOver();
		GameObject.Find("LevelFailed").GetComponent<Image>().enabled = false;
	
	}
	
	void AdsCalling(){
		FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
	}
	/// <summary>
	/// Toggles the overlay image and its first child together.
	/// </summary>
	void WaitImageStatus(bool status){
		(GameObject.Find("PleaseWait").transform.GetComponent<Image>()).enabled = status;
		(GameObject.Find("PleaseWait").transform.GetChild(0)).gameObject.SetActive(status);
	}
	void PleaseWait(){
		
		if(GameObject.Find("LevelFailed").GetComponent<Image>().enabled){
			GameObject.Find("LevelFailed").GetComponent<Image>().enabled = false;
		}
		
		if(GameObject.Find("LevelComplete").GetComponent<Image>().enabled){
			GameObject.Find("LevelComplete").GetComponent<Image>().enabled = false;
		}
		
		WaitImageStatus(true);
	}
	

	
}
