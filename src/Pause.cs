/*
 * Pauses and resumes the player's Movement and the SpawnManager together. Both are found by tag in
 * Start, so PauseGame and UnPauseGame need Start to have run. PauseGame shows the pause menu only
 * when asked; UnPauseGame always hides it.
 */
using UnityEngine;

/// <summary>
/// Stops and restarts the road, the traffic and the pickups, and shows the sound button that fits.
/// </summary>
public class Pause : MonoBehaviour
{
    public static Pause Instance;
    public GameObject pauseMenu;
    public GameObject soundOn;
    public GameObject soundOff;
    private Movement movement;
    private SpawnManager spawnManager;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        movement = GameObject.FindGameObjectWithTag("Player").GetComponent<Movement>();
        spawnManager = GameObject.FindGameObjectWithTag("SpawnManager").GetComponent<SpawnManager>();
        // AudioManager.IsMuted is static and outlives the scene, so a new scene shows the sound
        // button that matches the player's earlier choice.
        SetSoundButton();
    }

    public void PauseGame(bool showMenu)
    {
        movement.PauseMe();
        spawnManager.PauseMe();
        pauseMenu.SetActive(showMenu);
    }

    public void UnPauseGame()
    {
        movement.UnPauseMe();
        spawnManager.UnpauseMe();
        pauseMenu.SetActive(false);
    }

    public void SetSoundButton()
    {
        soundOn.SetActive(!AudioManager.IsMuted);
        soundOff.SetActive(AudioManager.IsMuted);
    }
}
