/*
 * Runs the vehicle selection screen. The arrows step currentBus through 1 to 4 and show one of the
 * models Bus5 to Bus8. BusStatus shows the lock, buy button and price from the PlayerPrefs key
 * BusNStatus, where 0 is locked, 1 is owned and bus 1 is always free. Buying checks UserCash and
 * opens a confirm dialog; on yes it deducts the price and marks the bus owned. Each dialog closes
 * by setting its Animator IsExit flag and AnimationEventHandler.IsExit, and the animation event
 * then calls HideDialog. A lifetime in-app purchase, found at purchase, at store init or in Start,
 * unlocks buses 2 to 4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Soomla;
using Soomla.Store;

public class BusSelectionScriptNew : MonoBehaviour
{

    public Text cashText;
	public GameObject BuyButton, Locked;
	/// <summary>
	/// Prices start at bus 2: bus N costs busPrices[N - 2], so bus 3 reads index 1.
	/// </summary>
	public int[] busPrices;
	public Text BusPriceText;
	public GameObject BuyDialog, NotEnoughCashDialog;
	public GameObject leftButton, rightButton;
	public GameObject VideoButton;
	public GameObject Bus5, Bus6, Bus7, Bus8;
	/// <summary>
	/// Index of the shown bus, from 1 to 4; bus 1 is the Bus5 model and bus 4 is the Bus8 model.
	/// </summary>
	private int currentBus;
	public GameObject unlockAll;
	public GameObject inAppSheet;

	/// <summary>
	/// Handlers are attached here, before Start may initialize the store, and music plays only when
	/// the Music pref is 0.
	/// </summary>
	void Awake(){
		StoreEvents.OnSoomlaStoreInitialized+= onSoomlaStoreInitialized;
		StoreEvents.OnItemPurchased += onItemPurchased;
		if(PlayerPrefs.GetInt("Music") == 0)
		GameObject.Find("MUSIC").GetComponent<AudioSource>().Play();
	}
	
	public void onItemPurchased(PurchasableVirtualItem pvi, string payload){
		if(pvi.ItemId.Equals(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID)){
		Debug.Log(" On Item Purchased : ");
			UnlockAllEverything();
		}
	}
	// Use this for initialization
	void Start ()
	{
		currentBus = 1;
		// The static flag keeps across scene loads, so the store is initialized only on the first
		// visit to this scene.
		if(!GameConstants.soomlaInit){
			GameConstants.soomlaInit = true;
			SoomlaStore.Initialize(new SoomlaIAPScript());
		}
		
		// Covers a store that is already initialized, for example when the player returns to this
		// scene later.
		if (StoreInventory.GetItemBalance (SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID) > 0 && (SoomlaStore.Initialized)){	
			UnlockAllEverything();
		}


        // Resets the time scale, which the gameplay dialogs set to 0.
        Time.timeScale = 1;
		HideAllBuses();
		Bus5.SetActive(true);
        cashText.text = " " +PlayerPrefs.GetInt("UserCash");
		
	}
	
	public void unlockAllButtonClicked () {
		StoreInventory.BuyItem(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID);
		Debug.Log("Inapp Test button clicked : ");
	}
	
	public void onSoomlaStoreInitialized(){
		if (StoreInventory.GetItemBalance (SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID) > 0){
			Debug.Log("Store Initiazlied : ");
			UnlockAllEverything();
		}		
	}

    /// <summary>
    /// Marks buses 2 to 4 as owned, then redraws the current bus so its lock and price disappear at
    /// once.
    /// </summary>
    public void UnlockAllEverything(){
		
        PlayerPrefs.SetInt("Bus2Status", 1);
        PlayerPrefs.SetInt("Bus3Status", 1);
        PlayerPrefs.SetInt("Bus4Status", 1);
		BusStatus (currentBus);
		if(unlockAll){ unlockAll.SetActive(false); }

	}
    // Update is called once per frame
    void Update()
    {

		// Arrows are hidden at bus 1 and bus 4, although the index wraps around in both click
		// handlers, and while a dialog is open, so the bus cannot change under it.
		if(currentBus == 1 || BuyDialog.activeSelf || NotEnoughCashDialog.activeSelf){ leftButton.SetActive(false); }else{ leftButton.SetActive(true);}
		if(currentBus == 4 || BuyDialog.activeSelf || NotEnoughCashDialog.activeSelf){ rightButton.SetActive(false); }else{rightButton.SetActive(true);}
			
        if (Advertisement.IsReady())
        {
            VideoButton.SetActive(true);
        }
        else
        {
            VideoButton.SetActive(false);
        }

    }

    public void BackButtonClicked()
    {
		PlayClickSound();
		FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();		
		Application.LoadLevel("LevelSelection");

    }

	
	/// <summary>
	/// Moves back one bus: from 3, Bus6 is shown and currentBus becomes 2. From 1 no model changes
	/// but the index wraps to 4, and Update hides the left arrow at bus 1.
	/// </summary>
	public void LeftButtonClicked(){
		PlayClickSound();
		
		if(currentBus == 1){
			
		}
		
        if (currentBus == 2)
        {
			HideAllBuses();
			Bus5.SetActive(true);
			
        }
        else if(currentBus == 3)
        {			
			HideAllBuses();
			Bus6.SetActive(true);
			
        }
		else if(currentBus == 4)
        {			
			HideAllBuses();
			Bus7.SetActive(true);
			
        }
        

		if(currentBus == 1){
			currentBus = 4;
		}else{
			currentBus--;
		}
		
		BusStatus(currentBus);
		
	
	}
	
	void HideAllBuses(){
		Bus5.SetActive(false);
		Bus6.SetActive(false);
		Bus7.SetActive(false);
		Bus8.SetActive(false);
	}
	
    /// <summary>
    /// Shows the in-app sheet while restoring, and hides it right away only if the store reports
    /// that transactions were already restored.
    /// </summary>
    public void restoreButtonClicked()
    {
		if(inAppSheet){ inAppSheet.SetActive(true); }
		SoomlaStore.RestoreTransactions ();
        if (SoomlaStore.TransactionsAlreadyRestored())
        {			
			if(inAppSheet){ inAppSheet.SetActive(false); }
        }
    }

    /// <summary>
    /// Moves forward one bus: from 1, Bus6 is shown and currentBus becomes 2. From 4 the index
    /// wraps to 1 without a model change, and Update hides the right arrow at bus 4.
    /// </summary>
    public void RightButtonClicked()
    {
		PlayClickSound();
		
		

		if(currentBus == 1){
			HideAllBuses();
			Bus6.SetActive(true);
			
		}
		
        if (currentBus == 2)
        {
			HideAllBuses();
			Bus7.SetActive(true);
        }
        else if (currentBus == 3)
        {			
			HideAllBuses();
			Bus8.SetActive(true);
        }
		else if(currentBus == 6)
		{
		}
       

		if(currentBus == 4){
			currentBus = 1;
		}else{
			currentBus++;
		}
		
		
		BusStatus(currentBus);
		

    }

    /// <summary>
    /// Marks buses 1 to 6 as owned in PlayerPrefs.
    /// </summary>
    void Cheat()
    {
        for (int i = 1; i <= 6; i++)
        {
            PlayerPrefs.SetInt("Bus" + i + "Status", 1);
        }
    }
	/// <summary>
	/// Bus 1 and owned buses hide the lock and price. A locked bus shows both, so a price of 2500
	/// reads 2500Xps. A status other than 0 or 1 leaves the UI unchanged.
	/// </summary>
	private void BusStatus(int busNumber){
            if(busNumber != 1){

           int status = PlayerPrefs.GetInt("Bus" + busNumber + "Status");

            if (status == 0)
			{
				Locked.SetActive(true);
				BuyButton.SetActive(true);
				BusPriceText.text = busPrices[busNumber - 2] + "Xps";
            }
			else if (status == 1)
			{				
				HideLockAndResetPriceAfterInApp();
			}
        }else if(busNumber == 1){
			HideLockAndResetPriceAfterInApp();
		}
		
	}
    /// <summary>
    /// Opens the confirm dialog when UserCash covers the price, or else the not-enough-cash dialog.
    /// Both hide the lock and arrows while open. This expects currentBus to be 2 to 4, because
    /// busPrices starts at bus 2.
    /// </summary>
    public void BuyButtonClicked()
    {
		
		PlayClickSound();
		
 
        int cashStatus = PlayerPrefs.GetInt("UserCash");
		if(cashStatus >= busPrices[currentBus - 2]){
			BuyDialog.SetActive(true);
			HideLockedButtons();
		}else{
			 NotEnoughCashDialog.SetActive(true);
			 HideLockedButtons();
		}
    }
	
	private void HideLockedButtons(){
		BuyButton.SetActive(false);
		Locked.SetActive(false);
		leftButton.SetActive(false);
		rightButton.SetActive(false);
	}
	
	private void ShowLockedButtons(){
		BuyButton.SetActive(true);
		Locked.SetActive(true);
		leftButton.SetActive(true);
		rightButton.SetActive(true);
	}

	public void OkButtonNotEnoughCash(){
		PlayClickSound();
		NotEnoughCashDialog.transform.GetComponent<Animator>().SetBool("IsExit" , true);
		AnimationEventHandler.IsExit = true;
	}
	/// <summary>
	/// Reached through AnimationEventHandler when a dialog's exit animation ends. It restores the
	/// buttons, and then BusStatus hides the lock again if the bus is now owned.
	/// </summary>
	public void HideDialog(){
		NotEnoughCashDialog.SetActive(false);
		BuyDialog.SetActive(false);
		ShowLockedButtons();
		 BusStatus(currentBus);
	}
	public void NoButtonClickedBuyDialog()
    {
		PlayClickSound();
		BuyDialog.transform.GetComponent<Animator>().SetBool("IsExit" , true);
		AnimationEventHandler.IsExit = true;

    }
	
	/// <summary>
	/// Cash was checked in BuyButtonClicked before this dialog opened; for example, 5000 cash and a
	/// price of 3000 leave 2000, which is saved and shown.
	/// </summary>
	public void YesButtonClickedBuyDialog(){
		PlayClickSound();
		leftButton.SetActive(true);
		rightButton.SetActive(true);
		
        PlayerPrefs.SetInt("Bus" + currentBus + "Status", 1);

        int cash = PlayerPrefs.GetInt("UserCash");
        cash = cash - busPrices[currentBus - 2];
        PlayerPrefs.SetInt("UserCash", cash);
		cashText.text = cash+"";
		BusPriceText.text = "";
		BuyDialog.transform.GetComponent<Animator>().SetBool("IsExit" , true);
		AnimationEventHandler.IsExit = true;
	}
    /// <summary>
    /// Bus 1 can always be driven. The scene loaded is Level plus the saved CurrentLevel, such as
    /// Level3, and a locked bus enters the buy flow instead.
    /// </summary>
    public void SelectButtonClicked()
    {
		PlayClickSound();
        int selectedBusStatus = PlayerPrefs.GetInt("Bus" + currentBus + "Status");

        if (selectedBusStatus == 1 || currentBus == 1)
        {
            PlayerPrefs.SetInt("SelectedBus", currentBus);

            int currentLevel = PlayerPrefs.GetInt("CurrentLevel");
			
			GameObject.Find("Loading").GetComponent<Image>().enabled = true;

            Application.LoadLevel ("Level" + currentLevel);

        }
        else
        {
			BuyButtonClicked();
			
        }
    }

    /// <summary>
    /// Costs a flat 500 and stores an engine flag keyed by currentBus under the Car prefix.
    /// </summary>
    public void EngineUpgradeButtonClicked()
    {
        int cash = PlayerPrefs.GetInt("UserCash");
        print(cash);
        if (cash >= 500)
        {
            cash = cash - 500;
            cashText.text = cash.ToString();
            PlayerPrefs.SetInt("UserCash", cash);
            PlayerPrefs.SetInt("Car" + currentBus + "EngineStatus", 1);
            StartCoroutine(DisableParticle());

        }
        else
        {
           NotEnoughCashDialog.SetActive(true);
        }
    }

    IEnumerator DisableParticle()
    {
        yield return new WaitForSeconds(3.0f);

    }

    /// <summary>
    /// Shows the rewardedVideo placement only when it is ready, and its result goes to
    /// HandleShowResult.
    /// </summary>
    public void watchvideobutton()
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// Only a finished video pays: 500 is added to UserCash and shown, while a skipped or failed
    /// video pays nothing.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                int cash = PlayerPrefs.GetInt("UserCash");
                cash += 500;
                PlayerPrefs.SetInt("UserCash", cash);
                cashText.text = cash+"";
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    /// <summary>
    /// Plays the click only when the Sound pref is 0.
    /// </summary>
    void PlayClickSound()
    {
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        }
        else
        {

        }

    }
	
	/// <summary>
	/// Each reference is tested first, because a destroyed or unassigned Unity object tests false.
	/// </summary>
	private void HideLockAndResetPriceAfterInApp(){
		if(Locked){ Locked.SetActive(false); }
		if(BuyButton){ BuyButton.SetActive(false); }
		if(BusPriceText){ BusPriceText.text = ""; }
	}
}
