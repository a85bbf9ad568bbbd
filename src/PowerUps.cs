using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;


/// <summary>
/// Holds the live stock of each fired item, fires them, and greys out the buttons while a stock is
/// empty or cooling down.
/// </summary>
public class PowerUps : MonoBehaviour
{
    private GameObject powerupButton1;
    private GameObject powerupButton2;
    private GameObject powerupButton3;
    private GameObject powerupButton4;
    private List<GameObject> powerupButtons;
    /// <summary>
    /// Stock caps; the setters clamp to them.
    /// </summary>
    private int maxShield = 15;
    private int maxOil = 20;
    private int maxCaltrop = 20;
    private int maxEMP = 10;

    private GameObject player;
    public GameObject shield;
    public GameObject emp;

    private int pValue;

    private int smokeCount;
    private int oilCount;
    private int missileCount;
    private int caltropCount;

    //cooldown info
    private bool coolDown;
    private GameObject ground;
    private Vector3 placeHere;
    private int coolDownTime = 1;
    public TextMesh smokeText;
    public TextMesh caltropText;
    public TextMesh missileText;
    public TextMesh oilText;

    //the list of usable objects
    private List<GameObject> smoke;
    private List<GameObject> oil;
    private List<GameObject> missile;
    private List<GameObject> caltrop;
    

    /// <summary>
    /// The setter adds the given value rather than assigning it, so -1 uses one item; a sum at or
    /// above the cap stores the cap.
    /// </summary>
    public int getSmoke
    {
        get { return smokeCount; }
        set 
        {
            
            //check the value
            pValue = (smokeCount + value);
            // Example: 13 + 3 = 16 is not under 15, so the count becomes 15.
            if (pValue < maxShield)
            {
                //we add
                smokeCount += value;
                smokeText.text = smokeCount.ToString();

            }
            else
            {
                smokeCount = maxShield;
                smokeText.text = smokeCount.ToString();

            }
        }
    }

    public int getOil
    {
        get { return oilCount; }
        set 
        {
            //check the value
            pValue = (oilCount + value);
            if (pValue < maxOil)
            {
                //we add
                oilCount += value;
                oilText.text = oilCount.ToString();

            }
            else
            {
                oilCount = maxOil;
                oilText.text = oilCount.ToString();

            }
        }
    }
    public int getMissile
    {
        get { return missileCount; }
        set 
        {
            //check the value
            pValue = (missileCount + value);
            if (pValue < maxEMP)
            {
                //we add
                missileCount += value;
                missileText.text = missileCount.ToString();

            }
            else
            {
                missileCount = maxEMP;
                missileText.text = missileCount.ToString();

            }
        }
    }
    public int getCaltrop
    {
        get { return caltropCount; }
        set 
        {
            //check the value
            pValue = (caltropCount + value);
            if (pValue < maxCaltrop)
            {
                //we add
                caltropCount += value;
                caltropText.text = caltropCount.ToString();

            }
            else
            {
                caltropCount = maxCaltrop;
                caltropText.text = caltropCount.ToString();

            }
        }
    }




    // Awake is called when the script instance is being loaded
    public void Awake()
    {
        //turn on cool down so they cant use the power in the intro scene
        coolDown = true;

        //wait the cool down time to turn off cool down
        Invoke("CoolDownReset", coolDownTime);

    }

    // Start is called before the first frame update
    public void Start()
    {

        //get all of the powerups
        smoke = new List<GameObject>((GameObject.FindGameObjectsWithTag("SmokeScreen")));
        // Pooled objects that are reused whenever oil or caltrops are fired; an empty pool makes
        // oil[0] throw.
        oil = new List<GameObject>((GameObject.FindGameObjectsWithTag("OilSlick")));
        missile = new List<GameObject>((GameObject.FindGameObjectsWithTag("Missile")));
        caltrop = new List<GameObject>((GameObject.FindGameObjectsWithTag("Caltrop")));


        player = GameObject.FindGameObjectWithTag("Player");

        //Save Manager
        getOil = SaveManager.Instance.oil;

        // Loading goes through the additive setters, so it relies on the counts starting at 0 and
        // clamps saved values to the caps.
        getCaltrop = SaveManager.Instance.caltrop;
        getMissile = SaveManager.Instance.missiles;
        getSmoke = SaveManager.Instance.smoke;




        // Found by name in the order CheckAmount indexes them: caltrop, EMP, shield, oil.
        powerupButtons = new List<GameObject> { GameObject.Find("PowerUp3"), GameObject.Find("PowerUp4"), GameObject.Find("PowerUp1"), GameObject.Find("PowerUp2") };




    }

    // Update is called once per frame
    void Update()
    {
        //Check if the user has the power to use powerupButtons

        CheckAmount();

    }

    /// <summary>
    /// A button turns white again only when it is grey, its count is above zero and no cooldown is
    /// running; an empty count turns it grey right away.
    /// </summary>
    private void CheckAmount()
    {
        //we look at the powerups count
        if (oilCount == 0)
        {
            powerupButtons[3].GetComponent<SpriteRenderer>().color = Color.grey;
        }
        else if (oilCount > 0 && powerupButtons[3].GetComponent<SpriteRenderer>().color == Color.grey && !coolDown)
        {
            powerupButtons[3].GetComponent<SpriteRenderer>().color = Color.white;
        }


        //Same For Smoke
        if (smokeCount == 0)
        {
            powerupButtons[2].GetComponent<SpriteRenderer>().color = Color.grey;
        }
        else if (smokeCount > 0 && powerupButtons[2].GetComponent<SpriteRenderer>().color == Color.grey && !coolDown)
        {
            powerupButtons[2].GetComponent<SpriteRenderer>().color = Color.white;
        }


        //Same For Missile
        if (missileCount == 0)
        {
            powerupButtons[1].GetComponent<SpriteRenderer>().color = Color.grey;
        }
        else if (missileCount > 0 && powerupButtons[1].GetComponent<SpriteRenderer>().color == Color.grey && !coolDown)
        {
            powerupButtons[1].GetComponent<SpriteRenderer>().color = Color.white;
        }


        //Same For Caltrop
        if (caltropCount == 0)
        {
            powerupButtons[0].GetComponent<SpriteRenderer>().color = Color.grey;
        }
        else if (caltropCount > 0 && powerupButtons[0].GetComponent<SpriteRenderer>().color == Color.grey && !coolDown)
        {
            powerupButtons[0].GetComponent<SpriteRenderer>().color = Color.white;
        }

    }

    /// <summary>
    /// True only while the named stock is under its cap; an unknown name returns false.
    /// </summary>
    public bool ReturnCanSpawnPowerup(string pUpName)
    {
        switch (pUpName)
        {
            case "Caltrop":
                if (caltropCount < maxCaltrop)
                {
                    return true;
                }
                break;
            case "EMP":
                if (missileCount < maxEMP)
                {
                    return true;
                }
                break;
            case "OilSlick":
                if (oilCount < maxOil)
                {
                    return true;
                }
                break;
            case "Shield":
                if (smokeCount < maxShield)
                {
                    return true;
                }
                break;


        }
        return false;
    }



    private Vector3 getPosition()
    {
        //return player position but up and way back
        placeHere = new Vector3(player.transform.position.x, player.transform.position.y + 2, player.transform.position.z - 10);
        return placeHere;
    }

    //fire smokeScreen


    public void FireSmoke()
    {
        // Needs no cooldown, at least one charge and no shield already on.
        if (!coolDown && getSmoke > 0 && !player.GetComponent<PlayerCollisions>().shieldActive)
        {

            shield.SetActive(true);
            player.GetComponent<PlayerCollisions>().shieldActive = true;
            // Taking one item goes through the additive setter, and the result is then saved as
            // the new total.
            getSmoke = -1;

            //save the data for the power-up
            SaveManager.Instance.smoke = getSmoke;

            PowerUpUsed();

            //track the powerup achevements
            Achievements.Instance.WhatIPowerup("Shield");
        }
    }

    public void FireOil()
    {
        if (!coolDown && getOil > 0)
        {
            Achievements.Instance.WhatIPowerup("Oil");
            // Takes the first free pooled slick, sets it 2 units up and 10 units back from the
            // player, and parents it to the current ground so it moves with the road.
            GameObject oiled = oil[0];
            oiled.transform.position = getPosition();
            ground = player.GetComponent<PlayerCollisions>().currentGround;
            oiled.transform.parent = ground.transform;
            oil.RemoveAt(0);

            // Sets local z just below the ground surface and keeps local x and y.
            oiled.transform.localPosition = new Vector3(oiled.transform.localPosition.x, oiled.transform.localPosition.y, -0.01f);
            // After 2 seconds the object returns to this component's position and rejoins the
            // pool.
            StartCoroutine(AddToList(oiled, oil, 2));
            getOil = -1;

            //save the data for the power-up
            SaveManager.Instance.oil = getOil;

            PowerUpUsed();


        }
    }
    public void FireMissile()
    {
        if (!coolDown && getMissile > 0 && !player.GetComponent<PlayerCollisions>().empActive)
        {
            Achievements.Instance.WhatIPowerup("EMP");
            emp.SetActive(true);
            player.GetComponent<PlayerCollisions>().empActive = true;
            getMissile = -1;

            //save the data for the power-up
            SaveManager.Instance.missiles = getMissile;

            PowerUpUsed();
            // The EMP is on for 0.9 seconds; empActive blocks another fire until then.
            Invoke("StopEMP", 0.9f);

        }
    }

    private void StopEMP()
    {
        emp.SetActive(false);
        player.GetComponent<PlayerCollisions>().empActive = false;
    }

    public void FireCaltrop()
    {
        if (!coolDown && getCaltrop > 0)
        {
            Achievements.Instance.WhatIPowerup("Caltrop");
            GameObject caltropped = caltrop[0];
            caltropped.transform.position = getPosition();
            ground = player.GetComponent<PlayerCollisions>().currentGround;
            caltropped.transform.parent = ground.transform;
            caltrop.RemoveAt(0);

            caltropped.transform.localPosition = new Vector3(caltropped.transform.localPosition.x, caltropped.transform.localPosition.y, -0.01f);
            StartCoroutine(AddToList(caltropped, caltrop, 2));
            getCaltrop = -1;

            //save the data for the power-up
            SaveManager.Instance.caltrop = getCaltrop;

            PowerUpUsed();


        }
    }
    //after a wait, moves the gameobject back and adds it to the list again
    public IEnumerator AddToList(GameObject theObject, List<GameObject> theList, int wait)
    {
        yield return new WaitForSeconds(wait);
        theObject.transform.position = transform.position;
        theList.Add(theObject);
    }

    //when a power up is used
    void PowerUpUsed()
    {
        //set the color to gray
        foreach(GameObject button in powerupButtons)
        {
            button.GetComponent<SpriteRenderer>().color = Color.grey;
            // One Invoke is queued per button, so after each use several resets run together after
            // coolDownTime.
            Invoke("CoolDownReset", coolDownTime);
        }
        
        //put the cool down on
        coolDown = true;
    }

    //end the cool down
    void CoolDownReset()
    {
        //put sprites to white
        foreach (GameObject button in powerupButtons)
        {
            // Turns every button white, even one with no charges; CheckAmount greys it again on
            // the next frame.
            button.GetComponent<SpriteRenderer>().color = Color.white;
        }

       
        coolDown = false;
    }

}
