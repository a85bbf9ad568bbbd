using UnityEngine;

/// <summary>
/// The power-up stocks, kept in PlayerPrefs so that they last from one run to the next.
/// </summary>
public class SaveManager : MonoBehaviour
{
    public static SaveManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public int smoke
    {
        get { return PlayerPrefs.GetInt("Smoke"); }
        set { PlayerPrefs.SetInt("Smoke", value); }
    }

    public int oil
    {
        get { return PlayerPrefs.GetInt("Oil"); }
        set { PlayerPrefs.SetInt("Oil", value); }
    }

    public int caltrop
    {
        get { return PlayerPrefs.GetInt("Caltrop"); }
        set { PlayerPrefs.SetInt("Caltrop", value); }
    }

    public int missiles
    {
        get { return PlayerPrefs.GetInt("Missiles"); }
        set { PlayerPrefs.SetInt("Missiles", value); }
    }
}
