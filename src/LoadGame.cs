/*
 * Sets the ShowStart PlayerPrefs key to "true", then loads the Menu scene seven seconds after
 * Start.
 */
using UnityEngine;

public class LoadGame : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
        Invoke("ChangeLevel", 7f);
        PlayerPrefs.SetString("ShowStart","true");

    }

    void ChangeLevel()
    {
        Application.LoadLevel("Menu");
    }
}
