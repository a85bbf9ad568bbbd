/*
 * Pools cars, cops and cellphones that already sit in the scene: Start finds each pool by tag.
 * Spawning takes element 0 of an inactive list, sets its position and settings, then removes it.
 * Other scripts hand objects back through the add* property setters, which append them. A
 * SpawnCars coroutine restarts itself to spawn cars, and its pace comes from longSpawn, which
 * IncreaseDifficulty lowers. UnpauseMe schedules that every 60 seconds, and PauseMe cancels it and
 * blocks spawning through canSpawn. Cops spawn when the copLevels setter pushes the running level
 * past a threshold.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpawnManager : MonoBehaviour {
	private List<GameObject> copSpawners;
	private GameObject[] carSpawners;
	private List<GameObject> inactiveCellphoneList;
	private List<GameObject> inactiveCarList;
	private List<GameObject> inactiveCopList;
	private GameObject[] activeCars;
	private GameObject[] activeCops;
	public GameObject sirens;
	public bool paused = false;
	private int copLevel = 0;
	private GameObject uiManager;
	private int speedIncrease = 0;
	private List<Sprite> carSprites;
	/// <summary>
	/// Compared against Random.Range(0,100), which gives 0..99, so about 40 percent of cars become
	/// texters before the streak rules in SpawnMeACar apply.
	/// </summary>
	private int textSpawnPercent = 40;
	private bool sirensOn = false;
	private int copLength;
	public int currentActiveCops = 0;
	private int SinceLastTexter = 0;
	private int sinceLastNormal = 0;
	/// <summary>
	/// Pace level for SpawnCars: 5 is the slowest, 4 and 3 are faster, and any value below 3 falls
	/// into the fastest branch.
	/// </summary>
	private int longSpawn = 5;
	private int spawnNum = 0;
	private int _copCount = 0;
	private bool diffIncreaseStill = true;
	private int lastSpawn = 1000;
	private bool canSpawn = true;
	public int difficultyIncrease = 60;
	/// <summary>
	/// Its parity chooses which car spawners a SpawnCars pass uses.
	/// </summary>
	private int spawnTimes = 1;

	void Start () {
		carSpawners = GameObject.FindGameObjectsWithTag("CarSpawn");
		copSpawners = new List<GameObject>(GameObject.FindGameObjectsWithTag("CopSpawn"));
		uiManager = GameObject.FindGameObjectWithTag("UIManager");
		inactiveCarList = new List<GameObject>(GameObject.FindGameObjectsWithTag("InactiveCars"));
		inactiveCopList = new List<GameObject>(GameObject.FindGameObjectsWithTag("InactiveCops"));
		inactiveCellphoneList = new List<GameObject>(GameObject.FindGameObjectsWithTag("Cellphone"));
		carSprites = new List<Sprite>(Resources.LoadAll<Sprite>("Sprites/Cars"));
		// Records the full cop pool size so CopsActive can tell when every cop has been returned.
		copLength = inactiveCopList.Count;
		// Started by name so that StopCoroutine("SpawnCars") in IncreaseDifficulty can find and
		// stop it.
		StartCoroutine("SpawnCars");
		longSpawn = 5;
		InvokeRepeating("CopsActive",1f, 1f);
	}
#region "CARS"

	/// <summary>
	/// The getter peeks at the next pooled car without removing it. The setter retags the returned
	/// car to match the pool's tag.
	/// </summary>
	public GameObject addCar
	{
		get	{return inactiveCarList[0];}
		set	{
				value.tag = "InactiveCars";
				inactiveCarList.Add(value);
			}
	}
	/// <summary>
	/// Unlike the car and cop setters, this one leaves the tag unchanged.
	/// </summary>
	public GameObject addCellphone
	{
		get	{return inactiveCellphoneList[0];}
		set	{
				inactiveCellphoneList.Add(value);
			}
	}
	public GameObject addCop
	{
		get	{return inactiveCopList[0];}
		set	{
				value.tag = "InactiveCops";
				inactiveCopList.Add(value);
			}
	}

	public int adjustSpeed 
	{
		get	{return speedIncrease;}
		set	{speedIncrease = value;}
	}

	/// <summary>
	/// Restarting the coroutine makes the lower longSpawn take effect at once, and the restart
	/// spawns a car straight away. longSpawn has no lower bound here.
	/// </summary>
	public void IncreaseDifficulty(){
		StopCoroutine("SpawnCars");
		longSpawn--;
		StartCoroutine("SpawnCars");
	}

	/// <summary>
	/// The setter adds to the level instead of assigning it, so copLevels = 5 raises the level by
	/// 5, and HandleCopLevel runs after every change.
	/// </summary>
	public int copLevels
	{
		get	{return copLevel;}
		set	{
			copLevel  += value;
			HandleCopLevel ();
			}
	}

	/// <summary>
	/// The three checks run in turn within one call, so a single call can spawn more than one cop.
	/// For example, level 45 with 1 active cop: the first check spawns one (2 active), the second
	/// spawns another (3 active), and the third fails because 45 is not above 60.
	/// </summary>
	void HandleCopLevel ()
	{
		if (copLevel > 10 && currentActiveCops < 2) {
			SpawnCop();
		}
		if (copLevel > 40 && currentActiveCops < 3) {
			SpawnCop();
		}
		if (copLevel > 60 && currentActiveCops < 4) {
			SpawnCop();
		}
	}

	/// <summary>
	/// Polled every second. It turns the siren animation off only once the inactive list is back to
	/// full size, and nothing here turns it back on.
	/// </summary>
	void CopsActive(){
		if (inactiveCopList.Count == copLength) {
			sirens.GetComponent<Animator>().enabled = false;
		}
	}


	/// <summary>
	/// _copCount runs 1, 2, 3, 0, so both copSpawners and carSpawners need at least four entries.
	/// The x position comes from that rotating index and the z from a random cop spawner.
	/// currentActiveCops goes up even when canSpawn is false.
	/// </summary>
	private void SpawnCop(){
		if (currentActiveCops < 4) {
			_copCount++;
			currentActiveCops++;
			if(_copCount == 4){
				_copCount = 0;
			}
			if (canSpawn) {
				int tempRand = Random.Range (0, copSpawners.Count);
				inactiveCopList[0].transform.position = new Vector3(copSpawners[_copCount].transform.position.x, 1f, copSpawners[tempRand].transform.position.z);
				GameObject tempCop = inactiveCopList[0];
				tempCop.tag = "Police";
				tempCop.GetComponent<CopBehavior>().copSpeed = 10;
				tempCop.GetComponent<CopBehavior>().isActive = true;
				tempCop.GetComponent<CopBehavior>().target = carSpawners[_copCount];
				inactiveCopList.RemoveAt(0);
			}
		}
	}
	/// <summary>
	/// Works for negative numbers too: -3 % 2 is -1, which is not 0.
	/// </summary>
	public static bool IsOdd(int value)
	{
	    return !(value % 2 == 0);
	}
	/// <summary>
	/// Integer Random.Range excludes its upper bound, so random is 1..9, Range(2,4) gives 2 or 3,
	/// Range(2,3) always gives 2, and Range(1,3) gives 1 or 2.
	/// </summary>
	IEnumerator SpawnCars(){
		int wait = 2;
		int random = Random.Range(1,10);
		bool spawnSecond = false;
		bool spawnThird = false;
		// At the slowest pace the wait is 3 seconds, and a second car appears only when random is
		// 1 or 5.
		if (longSpawn == 5) {
			wait = 3;
			if(random == 1 || random == 5 ||random == 10){
				spawnSecond = true;
			}
		} else if(longSpawn == 4){
			wait = Random.Range(2,4);
			if(random == 1 || random == 5 ||random == 10){
				spawnSecond = true;
			}
		} else if(longSpawn == 3){
			wait = Random.Range(2,3);
			spawnSecond = true;
		} else {
			// Wait is 1 or 2 seconds, and a third car is added only on 2-second waits.
			wait = Random.Range(1,3);
			spawnSecond = true;
			if (wait == 2){
				spawnThird = true;
			}
		}
		// Odd passes use spawners 0 and 3. Even passes use 1 and 2 and may add 0. Cars within a
		// pass are half a second apart.
		if (IsOdd(spawnTimes)) {
			SpawnMeACar(carSpawners[0]);
			if(spawnSecond){
				yield return new WaitForSeconds(0.5f);
				SpawnMeACar(carSpawners[3]);
			}
		} else {
			SpawnMeACar(carSpawners[1]);
			if(spawnSecond){
				yield return new WaitForSeconds(0.5f);
				SpawnMeACar (carSpawners[2]);
			}
			if(spawnThird){
				yield return new WaitForSeconds(0.5f);
				SpawnMeACar(carSpawners[0]);
			}
		}
		yield return new WaitForSeconds(wait);
		// The new pass runs up to its first yield before the increment below. So it reads the same
		// spawnTimes as this pass: the first two passes both take the odd branch, and after that
		// they alternate.
		StartCoroutine("SpawnCars");
		spawnTimes++;
	}

	/// <summary>
	/// Each call schedules IncreaseDifficulty again, so the 60-second countdown starts over after
	/// every pause.
	/// </summary>
	public void UnpauseMe(){
		canSpawn = true;
		paused = false;
		if (diffIncreaseStill) {
			InvokeRepeating("IncreaseDifficulty", 60f, 60f);
		}
	}

	/// <summary>
	/// SpawnCars keeps cycling while paused, but SpawnMeACar and SpawnCop do nothing as long as
	/// canSpawn is false.
	/// </summary>
	public void PauseMe(){
		paused = true;
		canSpawn = false;
		CancelInvoke("IncreaseDifficulty");
	}

	/// <summary>
	/// Every step reads inactiveCarList[0], and RemoveAt(0) comes last, so all of them act on the
	/// same car. An empty pool throws.
	/// </summary>
	void SpawnMeACar(GameObject spawn){
		if (canSpawn) {
			int rand = Random.Range(0,100);
			inactiveCarList[0].transform.position = new Vector3(spawn.transform.position.x, 1f, spawn.transform.position.z);
			int setSpeed1 = 40 + speedIncrease;
			int setSpeed2 = 50 + speedIncrease;
			// The integer range excludes the upper bound. With speedIncrease 5 the speed is
			// 45..54.
			inactiveCarList[0].GetComponent<CarBehavior>().carSpeed = Random.Range(setSpeed1, setSpeed2);
			// InvokeMoveMe is called only for a cop spawner whose name matches the car spawner's
			// name. With no match it is not called.
			foreach (GameObject obj in copSpawners) {
				if (obj.name == spawn.name){
					inactiveCarList[0].GetComponent<CarBehavior>().InvokeMoveMe(obj);
				}
			}
			int tempSprite = Random.Range(0, carSprites.Count);
			inactiveCarList[0].transform.FindChild("Car").gameObject.GetComponent<SpriteRenderer>().sprite = carSprites[tempSprite];
			// For stopCheck values 0, 2 and 4 (3 of 5), a sprite named in tempBadNames is rerolled
			// until it is not. The loop needs carSprites to hold at least one name outside the
			// list.
			int stopCheck = Random.Range(0,5);
			List<string> tempBadNames = new List<string>();
			tempBadNames.Add("set1_0");
			tempBadNames.Add("set1_1");
			tempBadNames.Add("set1_2");
			tempBadNames.Add("set1_3");
			tempBadNames.Add("set1_4");
			tempBadNames.Add("set1_5");
			tempBadNames.Add("set1_6");
			tempBadNames.Add("set3_6");
			tempBadNames.Add("set3_7");
			tempBadNames.Add("set3_8");
			if (stopCheck != 3 && stopCheck != 1) {
				bool check = tempBadNames.Contains(inactiveCarList[0].transform.FindChild("Car").gameObject.GetComponent<SpriteRenderer>().sprite.name);
				while (check) {
					tempSprite = Random.Range(0, carSprites.Count);
					inactiveCarList [0].transform.FindChild ("Car").gameObject.GetComponent<SpriteRenderer> ().sprite = carSprites [tempSprite];
					check = tempBadNames.Contains(inactiveCarList[0].transform.FindChild("Car").gameObject.GetComponent<SpriteRenderer>().sprite.name);
				}
			}
			// Must run after the final sprite is chosen, because sizing is keyed on the sprite
			// name.
			SizeMeCorrectly(inactiveCarList[0]);
			// && binds tighter than ||, so a car is a texter when rand is under 40, or when more
			// than 4 normal cars have come in a row and fewer than 4 texters.
			if (rand < textSpawnPercent || sinceLastNormal > 4 && SinceLastTexter < 4) {
				SinceLastTexter++;
				sinceLastNormal = 1;
				inactiveCarList[0].tag = "TextingDriver";
				inactiveCarList[0].transform.FindChild("Car").gameObject.tag = "TextingDriver";
				ChangeToTexterCar(inactiveCarList[0]);
			}
			else{
				SinceLastTexter = 1;
				sinceLastNormal++;
				inactiveCarList[0].tag = "NormalDriver";
				inactiveCarList[0].transform.FindChild("Car").gameObject.tag = "NormalDriver";
			}
			inactiveCarList.RemoveAt(0);
		}

	}

	/// <summary>
	/// If the first pooled phone has been destroyed, the pool is rebuilt from the Cellphone tag.
	/// The phone is placed 2 units above the car and parented to its Car child so it moves with it.
	/// </summary>
	void  ChangeToTexterCar(GameObject car){
		GameObject tempCell = inactiveCellphoneList[0];
		if(tempCell == null){
			inactiveCellphoneList = new List<GameObject>(GameObject.FindGameObjectsWithTag("Cellphone"));
			tempCell = inactiveCellphoneList[0];
		}
		tempCell.transform.position = new Vector3(car.transform.position.x, (car.transform.position.y + 2f), car.transform.position.z);
		tempCell.transform.parent = car.transform.FindChild("Car");
		tempCell.transform.rotation = Quaternion.identity;
		inactiveCellphoneList.RemoveAt(0);
	}

	/// <summary>
	/// Sets the Car collider size and the local position of child 0 from the sprite name. Unlisted
	/// names get the default. The first case group is the same list as tempBadNames in SpawnMeACar,
	/// so keep the two in step.
	/// </summary>
	void SizeMeCorrectly(GameObject car){
		string carName = car.transform.FindChild("Car").gameObject.GetComponent<SpriteRenderer>().sprite.name;
		BoxCollider carCollider = car.transform.FindChild("Car").GetComponent<BoxCollider>();
		Vector3 defaultForward = new Vector3(0f, 36f, 0f);
		Vector3 defaultBack = new Vector3(0f, 14f, 0f);
		Vector3 defaultLeft = new Vector3(0f, 18f, 0f);
		Vector3 defaultRight = new Vector3(0f, 12f, 0f);
		Vector3 twentyFourDown = new Vector3(0f, 24f, 0);
		Vector3 smallBoxColliderSize = new Vector3(13f, 15f, 2f);
		Vector3 bigBoxColliderSizeBackOnly = new Vector3(13f, 21f, 2f);
		Vector3 ambulanceColliderSize = new Vector3(14f, 65f, 2f);
		Vector3 parkingVanboxCollider = new Vector3(13f, 30f, 2f);
		Vector3 longVanboxCollider = new Vector3(13f, 40f, 2f);
		switch (carName) {
		case "set1_0":
		case "set1_1":
		case "set1_2":
		case "set1_3":
		case "set1_4":
		case "set1_5":
		case "set1_6":
		case "set3_6":
		case "set3_7":
		case "set3_8":
			car.transform.GetChild(0).localPosition = defaultForward;
			carCollider.size = ambulanceColliderSize;
			break;
		case "set2_5":
		case "set2_12":
		case "set2_13":
		case "set2_14":
		case "set2_15":
		case "set2_16":
		case "set2_17":
		case "set2_18":
		case "set2_19":
			carCollider.size = smallBoxColliderSize;
			car.transform.GetChild(0).localPosition = defaultRight;
			break;
		case "set2_28":
		case "set2_29":
		case "set2_30":
		case "set2_31":
		case "set2_32":
		case "set2_33":
		case "set2_34":
		case "set2_35":
		case "set2_7":
			carCollider.size = smallBoxColliderSize;
			car.transform.GetChild(0).localPosition = defaultLeft;
			break;
		case "set3_0":
		case "set3_1":
		case "set3_2":
		case "set3_3":
		case "set3_4":
		case "set3_5":
		case "set3_9":
		case "set3_10":
		case "set3_11":
			carCollider.size = longVanboxCollider;
			car.transform.GetChild(0).localPosition = twentyFourDown;
			break;
		default:
			carCollider.size = bigBoxColliderSizeBackOnly;
			car.transform.GetChild(0).localPosition = defaultBack;
			break;
		}
	}

#endregion "CARS"
}
