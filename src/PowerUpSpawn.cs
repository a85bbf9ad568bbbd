using System.Collections;
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// Pickup that waits at its start position until handlePossPowerUp sends it to a random "CarSpawn"
/// point, then slides along the road until the player or shield touches it and it returns to where
/// it began.
/// </summary>
public class PowerUpSpawn : MonoBehaviour
{
    //movement variables
    private bool canMove;
    /// <summary>
    /// Negative, so the Translate in Update moves the pickup along local down at 30 units per
    /// second.
    /// </summary>
    private int speed = -30;
    private Vector3 ogPos;
    private bool canSpawn = true;

    //spawning variables
    private GameObject[] spawners;
    public PowerUps powerups;
    public SpawnManager spawnManager;
    private PlayerLife playerLife;
    PlayerCollisions playerCollision;
    private GameObject player;



    public GameObject[] buttons;

    
    // Start is called before the first frame update
    void Start()
    {
        //save orginal position
        ogPos = transform.position;

        //find spawners
        spawners = GameObject.FindGameObjectsWithTag("CarSpawn");

        //get the player life
         player = GameObject.FindGameObjectWithTag("Player");
        playerLife = player.GetComponent<PlayerLife>();
        playerCollision = player.GetComponent<PlayerCollisions>();

    }

    // Update is called once per frame
    void Update()
    {
        // Movement stops while the spawn manager is paused, so the pickup keeps its place on the
        // road.
        if(canMove && !spawnManager.paused)
        {
            float theSpeed = speed * Time.deltaTime;
            transform.Translate(Vector3.up * theSpeed);
        }


    }

    /// <summary>
    /// Only reached after the random roll and the stock check in handlePossPowerUp pass.
    /// </summary>
    private void SpawnPowerup()
    {
        // Blocks another spawn of this pickup for 8 seconds, even if it is collected sooner.
        canSpawn = false;
        Invoke("SetTrue", 8);
        //pick a random spawner
        int rNum = Random.Range(0, spawners.Length);

        //transfrom the position by a little bit

        Vector3 theSpawnerPosition = new Vector3(spawners[rNum].transform.position.x, spawners[rNum].transform.position.y, spawners[rNum].transform.position.z + 2);
        // Placed 2 units further along z than the chosen spawner.
        transform.position = theSpawnerPosition;



        canMove = true;
    }

    private void SetTrue()
    {
        canSpawn = true;
    }

    public void HandleCollision()
    { 
        canMove = false;
        transform.position = ogPos;
        // Passes this object's name, so the scene object's name selects the reward.
        DoThePowerUpThang(gameObject.name);
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so spawnChance 5 picks from 1 to 4 and
    /// gives a 1 in 4 chance; spawnChance 2 always gives 1, and 1 or less also returns 1.
    /// </summary>
    public void handlePossPowerUp(int spawnChance)
    {
        if (canSpawn)
        {
            //get a random number from 1 up to spawnChance to determine spawn
            int rNum = Random.Range(1, spawnChance);
            bool canSpawnPU = true;
            // "Cop" and "Life" match no case here, so they keep canSpawnPU true and have no stock
            // limit.
            switch (name)
            {
                case "Caltrop":
                    canSpawnPU = powerups.ReturnCanSpawnPowerup("Caltrop");
                    break;
                case "EMP":
                    canSpawnPU = powerups.ReturnCanSpawnPowerup("EMP");
                    break;
                case "OilSlick":
                    canSpawnPU = powerups.ReturnCanSpawnPowerup("OilSlick");
                    break;
                case "Shield":
                    canSpawnPU = powerups.ReturnCanSpawnPowerup("Shield");
                    break;
            }

            if (rNum == 1 && canSpawnPU)
            {
                SpawnPowerup();
            }
        }
        

    }
    //on trigger enter
    //if player or shield on trigger enter, handle the collision, then do the thing based on the name of this gameobject
    private void OnTriggerEnter(Collider other)
    {
        
        // A shield touching the pickup also collects it.
        if (other.gameObject.tag == "Player" || other.gameObject.tag == "Shield")
        {
            HandleCollision();
        }
    }
    private void CallAnimation(GameObject button)
    {
        button.GetComponent<Animator>().enabled = true;
        StartCoroutine(TurnOffAnimation(button));
    }
    /// <summary>
    /// Keeps the button's animator on for one second, then turns it off.
    /// </summary>
    IEnumerator TurnOffAnimation(GameObject button)
    {
        yield return new WaitForSeconds(1);
        button.GetComponent<Animator>().enabled = false;
    }
    public void DoThePowerUpThang(string name)
    {
        // Integer range excludes 4, so each pickup gives 2 or 3 items.
        int puAmountGet = Random.Range(2, 4);
        switch (name)
        {

            // The "Shield" pickup fills the smoke stock; the setter adds this amount to the
            // current count and caps it.
            case "Shield":
                //increment power up amount
                powerups.getSmoke = puAmountGet;
                //save the num
                SaveManager.Instance.smoke = SaveManager.Instance.smoke + puAmountGet;
                // Buttons are indexed 0 shield, 1 oil, 2 caltrop, 3 EMP, so the inspector array
                // must keep that order.
                CallAnimation(buttons[0]);
                break;
            case "OilSlick":
                powerups.getOil = puAmountGet;
                SaveManager.Instance.oil = SaveManager.Instance.oil + puAmountGet;
                CallAnimation(buttons[1]);
                break;
            case "Caltrop":
                powerups.getCaltrop = puAmountGet;
                SaveManager.Instance.caltrop = SaveManager.Instance.caltrop + puAmountGet;
                CallAnimation(buttons[2]);
                break;
            case "EMP":
                powerups.getMissile = puAmountGet;
                SaveManager.Instance.missiles = SaveManager.Instance.missiles + puAmountGet;
                CallAnimation(buttons[3]);
                break;
                
            case "Cop":
                //Crash all cops and reset the cop level through the adding setter
                spawnManager.copLevels = -spawnManager.copLevels;
                // Every car tagged "Police" is crashed, using the same reason string as a missile
                // hit.
                GameObject[] copCars = GameObject.FindGameObjectsWithTag("Police");
                foreach(GameObject cop in copCars)
                {
                    //Call the cop behavior crashMe function
                    cop.GetComponent<CopBehavior>().CrashMe("missile");
                }
               
                break;
            case "Life":
                //Add life for player and Update the life count.
                playerLife.playerHealth = 25;
                if(playerLife.playerHealth == 50)
                {
                    playerCollision.AddLife(2);
                }
                else if(playerLife.playerHealth == 75)
                {
                    playerCollision.AddLife(3);
                }
                else
                {
                    playerCollision.AddLife(4);
                }
                
                break;
        }
    }
}
