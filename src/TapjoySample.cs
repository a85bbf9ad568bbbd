using UnityEngine;

/// <summary>
/// The offer wall on the menu: reads the player's points there and turns them into cash.
/// </summary>
public class TapjoySample : MonoBehaviour
{
    private int tapPoints;

    public void MakeMoneyMoney()
    {
        tapPoints = TapjoyPlugin.GetTapPoints();
    }

    public void TransferPoints()
    {
        if (tapPoints > 0)
        {
            TapjoyPlugin.SpendTapPoints(tapPoints);
            PlayerPrefs.SetInt("TotalTexters", PlayerPrefs.GetInt("TotalTexters") + tapPoints);
            tapPoints = 0;
            GetComponent<StartScene>().RefreshCash();
        }
    }
}
