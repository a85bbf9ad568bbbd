// Stand-in of the Tapjoy offer wall, not the service itself: it holds the player's points, which
// stay 0 unless a test's own call awards some, and prints what is asked of it.
using System;

public class TapjoyPlugin
{
    static int tapPoints;

    public static void ShowOffers()
    {
        Console.WriteLine("[offer wall] offers shown");
    }

    public static int GetTapPoints()
    {
        return tapPoints;
    }

    public static void SpendTapPoints(int amount)
    {
        tapPoints -= amount;
        Console.WriteLine("[offer wall] " + amount + " points spent");
    }

    public static void AwardTapPoints(int amount)
    {
        tapPoints += amount;
    }
}
