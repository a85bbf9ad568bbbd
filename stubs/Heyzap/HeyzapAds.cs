// Stand-in of the Heyzap ad service, not the service itself: each call prints what was asked.
using System;

public class HeyzapAds
{
    public const int FLAG_NO_OPTIONS = 0;

    public static void start(int options)
    {
        Console.WriteLine("[ads] started, options " + options);
    }
}

public class HZVideoAd
{
    public static void fetch()
    {
        Console.WriteLine("[ads] video ad fetched");
    }

    public static void show()
    {
        Console.WriteLine("[ads] video ad shown");
    }
}
