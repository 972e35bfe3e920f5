// Stand-in for the ad service: it shows no ad and writes one line saying which was asked for.
using System;

public static class API
{
    public static void ShowFull()
    {
        Console.WriteLine("API: full-screen ad asked for");
    }

    public static void ShowFullWithX1()
    {
        Console.WriteLine("API: full-screen ad with close button asked for");
    }

    public static void ShowBanner()
    {
        Console.WriteLine("API: banner asked for");
    }

    public static void HideBanner()
    {
        Console.WriteLine("API: banner hidden");
    }
}
