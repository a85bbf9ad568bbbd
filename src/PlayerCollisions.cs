using UnityEngine;

/// <summary>
/// The player's contacts: the ground tile under it, cars and cops that touch it, and the life icons.
/// </summary>
public class PlayerCollisions : MonoBehaviour
{
    public bool shieldActive;
    public bool empActive;
    public GameObject currentGround;

    public GameObject shield;
    public GameObject[] lifeIcons;
    private PlayerLife playerLife;

    void Start()
    {
        playerLife = GetComponent<PlayerLife>();
    }

    //a texting driver taken out is the player's cash
    public void TextingDriverHit()
    {
        PlayerPrefs.SetInt("TotalTexters", PlayerPrefs.GetInt("TotalTexters") + 1);
    }

    //show one icon a life
    public void AddLife(int lives)
    {
        for (int i = 0; i < lifeIcons.Length; i++)
        {
            lifeIcons[i].SetActive(i < lives);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        string otherTag = other.gameObject.tag;
        if (otherTag == "Ground")
        {
            currentGround = other.gameObject;
        }
        else if (otherTag == "TextingDriver" || otherTag == "NormalDriver" || otherTag == "Police")
        {
            if (shieldActive)
            {
                //the shield crashes the car and is used up
                if (otherTag == "Police")
                {
                    other.gameObject.GetComponent<CopBehavior>().CrashMe("shield");
                }
                else
                {
                    if (otherTag == "TextingDriver")
                    {
                        TextingDriverHit();
                    }
                    other.gameObject.GetComponent<CarBehavior>().CrashMe();
                }
                shield.SetActive(false);
                shieldActive = false;
            }
            else
            {
                //lose a life
                playerLife.playerHealth = -25;
                AddLife(playerLife.playerHealth / 25);
            }
        }
    }
}
