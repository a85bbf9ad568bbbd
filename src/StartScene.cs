/*
 * Runs the menu scene. It either shows the start screen or skips straight to level select, blinks
 * the start button, and sends each click or touch through a physics raycast. The saved player
 * level decides how many powerup icons unlock. Powerups are bought from a local cash copy into two
 * slots, and removing one refunds what was paid. Picking the level plays honks and shows a random
 * screen, then 3 seconds later saves the chosen powerups and cash to PlayerPrefs and loads the
 * level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class StartScene : MonoBehaviour {
	public GameObject[] lockedIcons;
	public GameObject StartScreen;
	public GameObject LevelSelect;
	public GameObject startButton;
	public GameObject[] randomScreen;
	private string levelName;
	private int start_playerLevel;
	private bool boost1Active = false;
	private bool boost2Active = false;
	private GameObject boost1;
	private GameObject boost2;
	private GameObject currentBoost;
	private GameObject currentBoost2;
	public GameObject activeHolder1;
	public GameObject activeHolder2;
	private string active1Name;
	private string active2Name;
	private bool startOn = true;
	public TextMesh levelText;
	public TextMesh moneyText;
	public TextMesh powerupText1;
	public TextMesh powerupText2;
	/// <summary>
	/// Indexed by powerup name minus one: name "3" costs powerupCost[2], which is 200.
	/// </summary>
	private int[] powerupCost = new int[6]{100,150,200,250,300,350};
	/// <summary>
	/// Price paid for each slot, so removing a slot refunds exactly that amount.
	/// </summary>
	private int pCash1;
	private int pCash2;
	private int currentCash;
	public TapjoySample tapjoy;


	// Use this for initialization
	void Start () {
		HeyzapAds.start(HeyzapAds.FLAG_NO_OPTIONS);
		AudioManager.Play("Intro", false, 0.3f, 0.0f);
		start_playerLevel = PlayerPrefs.GetInt("CurrentPlayerLevel");
		foreach (GameObject screen in randomScreen) {
			screen.SetActive(false);
		}
		// Any saved value other than "false" shows the start screen. Clicking Start stores
		// "false", so later loads go straight to level select.
		if (PlayerPrefs.GetString("ShowStart") == "false") {
			StartScreen.SetActive (false);
		} else {
			StartScreen.SetActive (true);
			LevelSelect.SetActive(false);
		}
		InvokeRepeating("MakeBlinky", 0.5f, 0.5f); 
		SetPowerups ();
		if (start_playerLevel == 0) {
			levelText.text = "Level: Unranked";
		}else {
			levelText.text = "Level " + start_playerLevel.ToString ();
		}
		currentCash = PlayerPrefs.GetInt ("TotalTexters");
		moneyText.text = "Cash " + currentCash.ToString ();
		// Cleared on every menu load, so earlier picks are not carried into the game unless
		// SaveActivePowerups writes new ones.
		PlayerPrefs.SetInt ("ActivePowerupOne", 0);
		PlayerPrefs.SetInt ("ActivePowerupTwo", 0);
		tapjoy.MakeMoneyMoney ();
		// Random.Range(1,3) gives 1 or 2, so players above level 2 see a video ad about half the
		// time.
		int tempIsAdTimeRand = UnityEngine.Random.Range (1,3);
		if (start_playerLevel >2 && tempIsAdTimeRand == 2) {
			HZVideoAd.fetch(); 
			HZVideoAd.show();
		}

	}

	/// <summary>
	/// Replaces the local cash with the saved total, which drops any purchases not yet saved.
	/// </summary>
	public void RefreshCash(){
		currentCash = PlayerPrefs.GetInt ("TotalTexters");
		moneyText.text = "Cash " + currentCash.ToString ();

	}

	// Update is called once per frame
	void Update () {
		if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0)) {
			MakeClicky();
		}
	}

	/// <summary>
	/// Toggled every 0.5 seconds, which gives a one-second blink cycle.
	/// </summary>
	void MakeBlinky() {
		if (startOn) {
			startButton.GetComponent<SpriteRenderer>().enabled = false;
			startOn = false;
		}
		else {
			startButton.GetComponent<SpriteRenderer>().enabled = true;
			startOn = true;
		}
	}

	private void AllUnlocked(){
		foreach (GameObject locked in lockedIcons) {
			locked.SetActive(false);
		}
	}

	/// <summary>
	/// Charges the local cash and records the price for the slot (1, otherwise 2). For example,
	/// with cash 180, name "2" costs 150: cash drops to 30 and it returns true. Unknown names and
	/// unaffordable prices return false and charge nothing.
	/// </summary>
	private bool CanAfford(string name, int powerSide){
		switch (name) {
		case "1":
			if (currentCash >= powerupCost[0]){
				currentCash -= powerupCost[0];
				if (powerSide == 1){
					pCash1 = powerupCost[0];
				}else{
					pCash2 = powerupCost[0];
				}
				return true;
			}
			break;
		case "2":
			if (currentCash >= powerupCost[1]){
				currentCash -= powerupCost[1];
				if (powerSide == 1){
					pCash1 = powerupCost[1];
				}else{
					pCash2 = powerupCost[1];
				}
				return true;
			}
			break;
		case "3":
			if (currentCash >= powerupCost[2]){
				currentCash -= powerupCost[2];
				if (powerSide == 1){
					pCash1 = powerupCost[2];
				}else{
					pCash2 = powerupCost[2];
				}
				return true;
			}
			break;
		case "4":
			if (currentCash >= powerupCost[3]){
				currentCash -= powerupCost[3];
				if (powerSide == 1){
					pCash1 = powerupCost[3];
				}else{
					pCash2 = powerupCost[3];
				}
				return true;
			}
			break;
		case "5":
			if (currentCash >= powerupCost[4]){
				currentCash -= powerupCost[4];
				if (powerSide == 1){
					pCash1 = powerupCost[4];
				}else{
					pCash2 = powerupCost[4];
				}
				return true;
			}
			break;
		case "6":
			if (currentCash >= powerupCost[5]){
				currentCash -= powerupCost[5];
				if (powerSide == 1){
					pCash1 = powerupCost[5];
				}else{
					pCash2 = powerupCost[5];
				}
				return true;
			}
			break;
		}
		return false;

	}

	void SetPowerups ()
	{
		// Levels 0, 1 and above 20 match no case and unlock nothing. Levels 12 to 20 all unlock
		// six icons.
		switch (start_playerLevel) {
		case 2:
			UnlockIcons(2);
			break;
		case 3:
		case 4:
			UnlockIcons(3);
			break;
		case 5:
		case 6:
		case 7:
			UnlockIcons(4);
			break;
		case 8:
		case 9:
		case 10:
		case 11:
			UnlockIcons(5);
			break;
		case 12:
		case 13:
		case 14:
		case 15:
			UnlockIcons(6);
			break;
		case 16:
		case 17:
		case 18:
		case 19:
		case 20:
			UnlockIcons(6);
			break;
		}
	}

	/// <summary>
	/// lockedIcons needs at least count entries.
	/// </summary>
	private void UnlockIcons(int count){
		for(int i = 0; i != count; i++){
			lockedIcons[i].SetActive(false);
		}
	}

	void MakeClicky() {
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit))
		{
			if (hit.collider != null)
			{
				tapjoy.MakeMoneyMoney();
				string boostName = hit.collider.gameObject.name;
				string collideTag = hit.collider.gameObject.tag;
				// Clicking a menu icon toggles it through HandleBoost. Clicking the copy inside a
				// holder removes that slot, chosen by its parent's name, and refunds its price.
				if (collideTag == "UnlockedBoost"){
					SetPowerupText(hit.collider.gameObject.name);
					HandleBoost(hit.collider.gameObject);
				}else if (collideTag == "CurrentActivePower"){
					if (hit.collider.gameObject.transform.parent.name == "Holder1"){
						boost1Active = false;
						currentBoost.transform.GetChild(0).gameObject.SetActive(false);
						currentCash += pCash1;
						pCash1 = 0;
					}else{
						boost2Active = false;
						currentBoost2.transform.GetChild(0).gameObject.SetActive(false);
						currentCash += pCash2;
						pCash2 = 0;
					}
					AudioManager.Play("RemovePower", false, 1.0f, 0.0f);
					Destroy(hit.collider.gameObject);
				}
				// Runs for every hit, whatever the tag.
				switch (boostName)
				{
				case "Start":
					StartScreen.SetActive(false);
					LevelSelect.SetActive(true);
					PlayerPrefs.SetString("ShowStart", "false");
					AudioManager.Play("CarStartStartScreen", false, 1f, 0f);
					break;
				case "Highway":
					PlayHonk();
					Invoke("PlayHonk", 0.3f);
					levelName = "Highway";
					Invoke("ShowARandomScreen", 0.4f);
					break;
				case "Spend":
					tapjoy.TransferPoints ();
					print ("Spend");
					break;
				case "BuyMore":
					TapjoyPlugin.ShowOffers();
					break;
					
				}
			}
		}

		
	}

	/// <summary>
	/// Branches are tried in order: fill slot 1, fill slot 2 (only with a different source icon),
	/// clear slot 2, clear slot 1. Short-circuiting means CanAfford runs, and charges, only when
	/// the slot is free. Tapping "3" twice fills slot 1 and then clears it, because the second tap
	/// matches currentBoost.
	/// </summary>
	private void HandleBoost(GameObject boost){
		if (!boost1Active && CanAfford(boost.name,1)) {
			boost1Active = true;
			active1Name = boost.name;
			boost1 = Instantiate(boost);
			boost1.transform.parent = activeHolder1.transform;
			boost1.transform.localPosition = new Vector3(0f,0f,0f);
			boost1.tag = "CurrentActivePower";
			// Instantiate appends "(Clone)" to the name, so the source name is restored here;
			// SaveActivePowerups parses it as an integer.
			boost1.name = boost.name;
			currentBoost = boost;
			currentBoost.transform.GetChild(0).gameObject.SetActive(true);
			AudioManager.Play ("ChosePowerup", false, 1.0f, 0.0f); 
		}else if (!boost2Active && boost != currentBoost && CanAfford(boost.name, 2)) {
			boost2Active = true;
			active2Name = boost.name;
			boost2 = Instantiate(boost);
			boost2.transform.parent = activeHolder2.transform;
			boost2.transform.localPosition = new Vector3(0f,0f,0f);
			boost2.tag = "CurrentActivePower";
			AudioManager.Play ("ChosePowerup", false, 1.0f, 0.0f); 
			boost2.name = boost.name;
			currentBoost2 = boost;
			currentBoost2.transform.GetChild(0).gameObject.SetActive(true);
		}else if (boost2Active) {
			boost2Active = false;
			currentCash += pCash2;
			pCash2 = 0;
			Destroy(boost2);
			currentBoost2.transform.GetChild(0).gameObject.SetActive(false);
			AudioManager.Play("RemovePower", false, 1.0f, 0.0f);
		}else if (boost1Active && !boost2Active){
			boost1Active = false;
			currentCash += pCash1;
			pCash1 = 0;
			currentBoost.transform.GetChild(0).gameObject.SetActive(false);
			Destroy (boost1);
			AudioManager.Play("RemovePower", false, 1.0f, 0.0f);
		}
		moneyText.text = "Cash " + currentCash.ToString ();
	
	}

	private void SetText(string first, string second){
		this.powerupText1.text = first;
		this.powerupText2.text = second;
	}

	private void SetPowerupText(string name){
		switch (name) {
		case "1":
			this.SetText("More Power!", "Increase powerup drops");
			break;
		case "2":
			this.SetText("Cop Armor! ", "Take less damage from Coppers");
			break;
		case "3":
			this.SetText("Head Start!", "Start 100 meters in");
			break;
		case "4":
			this.SetText("Slow it down!","Longer to get max speed.");
			break;
		case "5":
			this.SetText("Clear the road!","Longer for max cars");
			break;
		case "6":
			this.SetText("Show me the money!","2x the cash flow");
			break;

		}
	}

	void PlayHonk(){
		AudioManager.Play("Honk", false, 1f, 0f);
	}

	/// <summary>
	/// randomScreen must hold at least one screen.
	/// </summary>
	void ShowARandomScreen(){
		LevelSelect.SetActive(false);
		int tempRand = UnityEngine.Random.Range (0, randomScreen.Length);
		randomScreen [tempRand].SetActive (true);
		Invoke("StartTheGame1", 3f);
	}

	void StartTheGame1 ()
	{
		SaveActivePowerups ();
		StartCoroutine ("StartTheGame");
	}

	/// <summary>
	/// The yield waits until the level has finished loading.
	/// </summary>
	IEnumerator StartTheGame(){
		AsyncOperation async = Application.LoadLevelAsync("HighWay");
		yield return async;
		Debug.Log("Loading complete");
		
	}

	/// <summary>
	/// Only the first child of each holder is read, and its name must parse as an integer. Cash is
	/// written back here, after purchases and refunds.
	/// </summary>
	private void SaveActivePowerups(){
		if (activeHolder1.transform.childCount > 0) {
			int tempInt = int.Parse(activeHolder1.transform.GetChild(0).gameObject.name);
			PlayerPrefs.SetInt ("ActivePowerupOne", tempInt);
		}
		if (activeHolder2.transform.childCount > 0) {
			int tempInt = int.Parse(activeHolder2.transform.GetChild(0).gameObject.name);
			PlayerPrefs.SetInt ("ActivePowerupTwo", tempInt);
		}
		PlayerPrefs.SetInt("TotalTexters", currentCash);
	}

}
