/*
 * Drives the splash and menu scenes through Play and checks scene changes, saved PlayerPrefs,
 * on-screen text and printed lines. Play.Start clears PlayerPrefs and seeds the given settings, so
 * no test inherits another's saved state.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SplashKeepsShowStartAndLoadsTheMenuAfterSevenSeconds()
    {
        Play.Start("Splash");
        // At 6.8 s the splash is still up; by 7.1 s the menu has loaded.
        Play.Do("wait 6.8");
        Assert.Equal("Splash", Engine.scene);
        Assert.Equal("true", PlayerPrefs.GetString("ShowStart"));
        Play.Do("wait 0.3");
        Assert.Equal("Menu", Engine.scene);
        Assert.True(Play.Shown("StartScreen"));
    }

    [Fact]
    public void MenuOpensOnTheStartScreenWithLevelCashAndABlinkingStart()
    {
        string opened = Play.Start("Menu", "ShowStart=true", "CurrentPlayerLevel=3", "TotalTexters=420", "ActivePowerupOne=4");
        Assert.Contains("[ads] started", opened);
        Assert.Contains("[sound] Intro once at volume 0.3", opened);
        Assert.True(Play.Shown("StartScreen"));
        Assert.False(Play.Shown("LevelSelect"));
        Assert.Equal("Level 3", Play.Text("Level"));
        Assert.Equal("Cash 420", Play.Text("Cash"));
        // Opening the menu zeroes slot one's saved boost even though it was seeded with 4.
        Assert.Equal(0, PlayerPrefs.GetInt("ActivePowerupOne"));
        SpriteRenderer start = Play.Get<SpriteRenderer>("Start");
        // Start blinks on a half-second period: off at 0.5 s and on again at 1.0 s.
        Play.Do("wait 0.5");
        Assert.False(start.enabled);
        Play.Do("wait 0.5");
        Assert.True(start.enabled);
    }

    [Fact]
    public void TappingStartShowsLevelSelectAndKeepsShowStartFalse()
    {
        Play.Start("Menu");
        string said = Play.Do("tap Start");
        Assert.True(Play.Shown("LevelSelect"));
        Assert.False(Play.Shown("StartScreen"));
        Assert.Equal("false", PlayerPrefs.GetString("ShowStart"));
        Assert.Contains("[sound] CarStartStartScreen", said);
    }

    [Fact]
    public void TappedBoostsAreChargedIntoSlotOneThenSlotTwo()
    {
        Play.Start("Menu", "ShowStart=false", "CurrentPlayerLevel=2", "TotalTexters=300");
        // Boost 2 costs 150, so 300 drops to 150 and the boost fills slot one. Boost 1 then costs
        // 100, goes to slot two and leaves 50.
        Play.Do("tap 2");
        Assert.Equal("Cop Armor! ", Play.Text("PowerupText1"));
        Assert.Equal("Take less damage from Coppers", Play.Text("PowerupText2"));
        Assert.Equal("Cash 150", Play.Text("Cash"));
        Assert.Equal("2", Play.Find("Holder1").transform.GetChild(0).name);
        Play.Do("tap 1");
        Assert.Equal("Cash 50", Play.Text("Cash"));
        Assert.Equal("1", Play.Find("Holder2").transform.GetChild(0).name);
    }

    [Fact]
    public void TappingHighwayHonksShowsASplashThenSavesAndLoadsTheRoad()
    {
        Play.Start("Menu", "ShowStart=false", "CurrentPlayerLevel=2", "TotalTexters=300");
        Play.Do("tap 1");
        string said = Play.Do("tap Highway", "wait 0.4");
        Assert.Equal(2, Regex.Matches(said, "Honk").Count);
        Assert.Single(new[] { "Splash1", "Splash2", "Splash3" }, Play.Shown);
        Assert.False(Play.Shown("LevelSelect"));
        // The scene is still Menu 3.3 s after the tap and is the road by 3.5 s. Boost 1 is saved
        // in slot one and 300 minus its price of 100 is saved as cash.
        Play.Do("wait 2.9");
        Assert.Equal("Menu", Engine.scene);
        Play.Do("wait 0.2");
        Assert.Equal("HighWay", Engine.scene);
        Assert.Equal(1, PlayerPrefs.GetInt("ActivePowerupOne"));
        Assert.Equal(0, PlayerPrefs.GetInt("ActivePowerupTwo"));
        Assert.Equal(200, PlayerPrefs.GetInt("TotalTexters"));
    }

    [Fact]
    public void SpendMovesTheOfferWallPointsIntoCashAndBuyMoreOpensIt()
    {
        Play.Start("Menu", "ShowStart=false", "TotalTexters=100");
        // Spend with no points leaves cash as it is. After 25 points are awarded, Spend adds them
        // to cash, saves the total and zeroes the points.
        Play.Do("tap Spend");
        Assert.Equal("Cash 100", Play.Text("Cash"));
        TapjoyPlugin.AwardTapPoints(25);
        Play.Do("tap Spend");
        Assert.Equal("Cash 125", Play.Text("Cash"));
        Assert.Equal(125, PlayerPrefs.GetInt("TotalTexters"));
        Assert.Equal(0, TapjoyPlugin.GetTapPoints());
        Assert.Contains("[offer wall] offers shown", Play.Do("tap BuyMore"));
    }
}
