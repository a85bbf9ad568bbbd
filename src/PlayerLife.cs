/*
 * Holds health that the setter changes by adding; at 0 it pauses and shows the two continue
 * buttons, then Continue refills and resumes or GameOver opens the menu.
 */
using UnityEngine;

/// <summary>
/// The player's health, 25 a life. At 0 the game stops and offers Continue.
/// </summary>
public class PlayerLife : MonoBehaviour
{
    private int health = 100;
    public GameObject continueButton;
    public GameObject noContinueButton;
    public GameObject gameOverMenu;

    /// <summary>
    /// The setter adds the value, kept between 0 and 100.
    /// </summary>
    public int playerHealth
    {
        get { return health; }
        set
        {
            // Adds rather than assigns: -25 from 100 gives 75, and +100 from 0 caps at 100.
            health = Mathf.Clamp(health + value, 0, 100);
            // Any set that leaves 0, even another hit at 0, pauses and shows the buttons again.
            if (health == 0)
            {
                Pause.Instance.PauseGame(false);
                continueButton.SetActive(true);
                noContinueButton.SetActive(true);
            }
        }
    }

    public void Continue()
    {
        playerHealth = 100;
        // Four icons match 100 health at 25 a life.
        GetComponent<PlayerCollisions>().AddLife(4);
        continueButton.SetActive(false);
        noContinueButton.SetActive(false);
        Pause.Instance.UnPauseGame();
    }

    public void GameOver()
    {
        continueButton.SetActive(false);
        noContinueButton.SetActive(false);
        gameOverMenu.SetActive(true);
    }

    public void SubmitScore(int score)
    {
        Social.ReportScore(score, "HighWayDistance", success => Debug.Log("score submitted: " + success));
    }
}
