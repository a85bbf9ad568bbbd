using UnityEngine;

/// <summary>
/// Counts the uses of each power-up and the continues, kept in PlayerPrefs.
/// </summary>
public class Achievements : MonoBehaviour
{
    public static Achievements Instance;

    void Awake()
    {
        Instance = this;
    }

    public void WhatIPowerup(string name)
    {
        PlayerPrefs.SetInt(name + "Used", PlayerPrefs.GetInt(name + "Used") + 1);
    }

    public void ContinuePurchased()
    {
        PlayerPrefs.SetInt("ContinuesPurchased", PlayerPrefs.GetInt("ContinuesPurchased") + 1);
    }
}
