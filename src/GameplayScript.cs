/*
 * Runs a level. Awake adds ButtonHoverScript to every button, spawns the environment and activates
 * the bike, and Start applies the saved mode and sets time to 0. While isGameStarted is true and
 * the game is not paused, Update counts LevelTime down into TimeText, and at zero it fails the run
 * through CollisionDetection. ShowGameComplete and ShowGameOver, called from CollisionDetection,
 * open the result dialog, pause time and swap the music. The static flags are shared with
 * CollisionDetection and PauseMenuScript.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using EVP;
using ChartboostSDK;

public class GameplayScript : MonoBehaviour
{
	public GameObject[] GameButtons;
	public GameObject allcontrols;
    public static bool isGameStarted;
    public static bool isGameComplete;
    public Text TimeText;
    public float LevelTime;
    private float currentTime;
	public GameObject GameCompleteDialog;
	public GameObject GameFailDialog;
	public Text RewardText;
	public GameObject pausedialouge;
	public GameObject nitrobutton;
	public GameObject resetbutton;
	public AudioSource nitrobuttonsound;
	

    public GameObject Controls;

    int selectedmode;
	public static int mycash;



    void Awake()
    {
        Button[] buttons = FindObjectsOfType<Button>();
		foreach(Button bt in buttons) {
			bt.gameObject.AddComponent<ButtonHoverScript>();
		}
       
        isGameComplete = false;
      
		Instantiate(Resources.Load("MTB ENV"));

        int busType = PlayerPrefs.GetInt("SelectedBus");
		// The saved choice is overwritten, so the first child of Bicycles is always the one
		// activated.
		busType = 1;
        Debug.Log(" Vehicle Selected "+(busType - 1));

        GameObject.Find("Bicycles").transform.GetChild(busType - 1).gameObject.SetActive(true);
    }
	public void HideControls(){
		Controls.SetActive(false);
	}
	public void ShowControls(){
		Controls.SetActive(true);
	}
    // Use this for initialization
    void Start()
    {
		Chartboost.cacheInterstitial(CBLocation.Pause);
        
		isGameStarted = false;
        isGameComplete = false;
		
		if(PlayerPrefs.GetInt ("Music") == 0){
			GameObject.Find("GPSound").GetComponent<AudioSource>().Play();
		}
        // Mode 1 removes the checkpoints and mode 2 removes the time trial object's parent; other
        // modes keep both.
        selectedmode = PlayerPrefs.GetInt("SelectedMode",0);
        if (selectedmode == 1)
        {
            GameObject.Find("checkpoints").SetActive(false);
        }
        if (selectedmode == 2)
        {
            FindObjectOfType<TimeTrialScript>().transform.parent.gameObject.SetActive(false);
        }
		 if (selectedmode == 3)
        {
           
        }
        HideGameButtons();
        currentTime = LevelTime;
		// Time starts frozen, and the countdown in Update also waits for isGameStarted.
		Time.timeScale = 0;

    }
    public void HideGameButtons(){
        allcontrols.SetActive(false);

    }

    public void ShowGameButtons(){
        allcontrols.SetActive(true);

    }

    // Update is called once per frame

    void Update()
    {
		
        // The countdown stops while the game is paused; with 90 seconds left the text reads 1 :
        // 30.
        if (isGameStarted && currentTime > 0 && !PauseMenuScript.isGamePaused)
        {
            currentTime -= Time.deltaTime;
            TimeText.text = ToMinuteSeconds(currentTime);
        }
        else if (isGameStarted && !isGameComplete && currentTime <= 0 && !PauseMenuScript.isGamePaused)
        {
            // Time is up: the run ends as a crash does.
            isGameComplete = true;
            FindObjectOfType<CollisionDetection>().GameFail();
        }
    }

    public void ShowGameOver()
    {
        isGameComplete = true;
        HideGameButtons();
        GameFailDialog.SetActive(true);
        Time.timeScale = 0;
		if(PlayerPrefs.GetInt ("Music") == 0){
			GameObject.Find("GPSound").GetComponent<AudioSource>().Stop();
		}
		if(PlayerPrefs.GetInt ("Music") == 0){
			GameObject.Find("LevelFailsound").GetComponent<AudioSource>().Play();
		}	
    }

    public void ShowGameComplete()
    {
		
        // The reward is 1000 times the level number, so level 3 pays 3000. Finishing the highest
        // unlocked level raises totalLevels, so with both at 3 it becomes 4.
        int totalLevel = PlayerPrefs.GetInt("totalLevels",1);
        int currentLevel = PlayerPrefs.GetInt("CurrentLevel",1);
		Debug.Log("Curren Level "+currentLevel);
        int cash = PlayerPrefs.GetInt("UserCash");
		mycash = PlayerPrefs.GetInt("mycash");
        cash += 1000 * currentLevel;
        RewardText.text = (1000 * currentLevel)+"";
        PlayerPrefs.SetInt("UserCash", cash);    
        if (currentLevel == totalLevel)
        {
            totalLevel++;
            PlayerPrefs.SetInt("totalLevels", totalLevel);
			Debug.Log("Total Level unlocked Inside "+PlayerPrefs.GetInt("totalLevels")+"selected Mode"+selectedmode);
        }
        GameCompleteDialog.SetActive(true);
        Time.timeScale = 0;
		if(PlayerPrefs.GetInt ("Music") == 0){
			GameObject.Find("GPSound").GetComponent<AudioSource>().Stop();
		}
		if(PlayerPrefs.GetInt ("Music") == 0){
			GameObject.Find("LevelCompleteSound").GetComponent<AudioSource>().Play();
		}
    }

    /// <summary>
    /// The cast applies before the division, so 75.8 seconds gives 1 : 15. Seconds below 10 get a
    /// leading zero, so 65 gives 1 : 05.
    /// </summary>
    string ToMinuteSeconds(float time)
    {
        int minute = (int)time / 60;
        int seconds = (int)time % 60;
        if (seconds < 10)
        {
            return minute + " : " + "0" + seconds;
        }
        return minute + " : " + seconds;
    }
	
	/// <summary>
	/// Setting isGamePaused stops the countdown in Update, and a Unity ad shows first if one is
	/// ready.
	/// </summary>
	public void pausebuttonclicked(){
		PlayClickSound();
		HideGameButtons();
		PauseMenuScript.isGamePaused = true;
		Time.timeScale = 0.0f ;
		if(Advertisement.IsReady())
		{
			Advertisement.Show();
		}
		pausedialouge.SetActive(true);
		
	}
	
	/// <summary>
	/// Shows the Pause-location interstitial that Start cached.
	/// </summary>
	private void ShowChartboostAd()
	{
		Chartboost.showInterstitial(CBLocation.Pause);
		Debug.Log("Initialized in pause = "+Chartboost.isInitialized());
		Debug.Log("Has interstitial pause = "+Chartboost.hasInterstitial(CBLocation.Pause));
	}
	
	/// <summary>
	/// The nitro sound plays only while the button is held.
	/// </summary>
	public void NitroButtonClickedDown(){
		nitrobuttonsound.Play();
		
	}
	
	public void NitroButtonClickedUp(){
		nitrobuttonsound.Stop();
		
		
	}
	void PlayClickSound(){
	if (PlayerPrefs.GetInt ("Sound") == 0) {
			GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		} else {
		}
	}
}
