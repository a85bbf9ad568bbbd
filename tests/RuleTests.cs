/*
 * Checks the rules behind the menu and road: power-up stock caps, level locks, boost prices and
 * refunds, cop thresholds, speed steps and pickups. Most tests set component fields directly after
 * Play.Start and read the results back through Play's lookups.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void PowerUpStocksAddUpToTheirCapsAndGreyTheirButtons()
    {
        Play.Start("HighWay", "Oil=2");
        PowerUps powerUps = Play.Get<PowerUps>("PowerUps");
        // Each assignment adds to the stock and clamps it. 14 then 3 gives 17, which is held at
        // 15, and 25 caltrops are held at 20.
        powerUps.getSmoke = 14;
        powerUps.getSmoke = 3;
        powerUps.getMissile = 9;
        powerUps.getCaltrop = 25;
        Assert.Equal(new[] { 15, 2, 9, 20 }, new[] { powerUps.getSmoke, powerUps.getOil, powerUps.getMissile, powerUps.getCaltrop });
        Assert.Equal("15", Play.Text("ShieldStock"));
        Assert.Equal(new[] { false, true, true, false, false },
            new[] { "Shield", "OilSlick", "EMP", "Caltrop", "Nitro" }.Select(powerUps.ReturnCanSpawnPowerup));
        // Negative values empty these stocks, and their buttons grey while oil's stays lit.
        powerUps.getSmoke = -15;
        powerUps.getMissile = -9;
        powerUps.getCaltrop = -20;
        Play.Do("wait 1.1");
        Assert.False(Play.Grey("PowerUp2"));
        Assert.True(Play.Grey("PowerUp1") && Play.Grey("PowerUp3") && Play.Grey("PowerUp4"));
        Play.Do("tap PowerUp2");
        Assert.True(Play.Grey("PowerUp2"));
        Play.Do("wait 1.1");
        Assert.False(Play.Grey("PowerUp2"));
    }

    [Fact]
    public void LevelsLiftTheLocksAndLevelZeroIsUnranked()
    {
        // Pairs each level with the count of hidden locks: 4 lifts three and 20 lifts six, while 0
        // and 21 lift none.
        int[] levels = { 0, 2, 4, 7, 11, 20, 21 };
        int[] unlocked = { 0, 2, 3, 4, 5, 6, 0 };
        for (int i = 0; i < levels.Length; i++)
        {
            Play.Start("Menu", "ShowStart=false", "CurrentPlayerLevel=" + levels[i]);
            Assert.Equal(unlocked[i], Enumerable.Range(1, 6).Count(n => !Play.Shown("Lock" + n)));
            Assert.Equal(levels[i] == 0 ? "Level: Unranked" : "Level " + levels[i], Play.Text("Level"));
        }
        Assert.True(Play.Shown("LevelSelect") && !Play.Shown("StartScreen"));
    }

    [Fact]
    public void BoostsAreChargedAtTheirPricesAndRefundedFromEitherSlot()
    {
        int[] prices = { 100, 150, 200, 250, 300, 350 };
        Play.Start("Menu", "ShowStart=false", "CurrentPlayerLevel=12", "TotalTexters=1000");
        for (int boost = 1; boost <= 6; boost++)
        {
            Play.Do("tap " + boost);
            Assert.Equal("Cash " + (1000 - prices[boost - 1]), Play.Text("Cash"));
            Play.Do("tap " + boost);
            Assert.Equal("Cash 1000", Play.Text("Cash"));
        }
        Play.Do("tap 1", "tap 2", "tap 3");
        Assert.Equal("Cash 900", Play.Text("Cash"));
        Assert.Equal(0, Play.Find("Holder2").transform.childCount);
        // From 900, boost 4 costs 250, the slot-one boost 1 is refunded 100, and boost 6 takes the
        // freed slot for 350. That leaves 400.
        Play.Do("tap 4", "tap Holder1/1", "tap 6");
        Assert.Equal(new[] { "6", "4" }, new[] { "Holder1", "Holder2" }.Select(h => Play.Find(h).transform.GetChild(0).name));
        Play.Do("tap Highway", "wait 3.5");
        Assert.Equal(new[] { 6, 4, 400 }, new[] { "ActivePowerupOne", "ActivePowerupTwo", "TotalTexters" }.Select(PlayerPrefs.GetInt));

        // With 99 cash, boost 1's price of 100 is out of reach, so nothing is charged or placed.
        Play.Start("Menu", "ShowStart=false", "CurrentPlayerLevel=2", "TotalTexters=99");
        Play.Do("tap 1");
        Assert.Equal("Cash 99", Play.Text("Cash"));
        Assert.Equal(0, Play.Find("Holder1").transform.childCount);
    }

    [Fact]
    public void CopLevelsBringCopsAtTheirThresholdsUpToFour()
    {
        Play.Start("HighWay");
        SpawnManager spawnManager = Play.Get<SpawnManager>("SpawnManager");
        int[] raises = { 10, 1, 30, 19, 1, 100 };
        int[] cops = { 0, 1, 3, 3, 4, 4 };
        for (int i = 0; i < raises.Length; i++)
        {
            // Each raise adds to the total, giving 10, 11, 41, 60, 61 and 161. The cop count
            // reaches one at 11, three at 41 and four at 61, and stays four at 161.
            spawnManager.copLevels = raises[i];
            Assert.Equal(cops[i], GameObject.FindGameObjectsWithTag("Police").Length);
        }
        Assert.True(SpawnManager.IsOdd(-3) && !SpawnManager.IsOdd(-4));
    }

    [Fact]
    public void ASpeedStepThresholdIsShiftedByAdjustPowerup()
    {
        Play.Start("HighWay");
        Movement movement = Play.Get<Movement>("Player");
        // With adjustPowerup at 5, a speed of 30 lands on the -120 step and 35.5 lands on the -128
        // step.
        movement.adjustPowerup = 5;
        movement.SpeedAdjust(30f);
        Assert.Equal(-120, movement.playerSpeed);
        movement.SpeedAdjust(35.5f);
        Assert.Equal(-128, movement.playerSpeed);
        Assert.Equal(0.7f, InGameUIDisplay.Instance.speedAmount);
    }

    [Fact]
    public void APickupAtItsCapDoesNotSpawnAndLifeStopsAtFullHealth()
    {
        Play.Start("HighWay", "Oil=20");
        GameObject oil = Play.Find("OilSlick");
        Vector3 parked = oil.transform.position;
        // At its cap of 20 the oil pickup is not moved, so its z stays parked.
        oil.GetComponent<PowerUpSpawn>().handlePossPowerUp(2);
        Assert.Equal(parked.z, oil.transform.position.z);

        PlayerLife life = Play.Get<PlayerLife>("Player");
        // A life pickup at full health keeps 100. From -50 it brings health to 75 and hides the
        // fourth life icon.
        Play.Get<PowerUpSpawn>("Life").DoThePowerUpThang("Life");
        Assert.Equal(100, life.playerHealth);
        Assert.True(Play.Shown("Life4"));
        life.playerHealth = -50;
        Play.Get<PowerUpSpawn>("Life").DoThePowerUpThang("Life");
        Assert.Equal(75, life.playerHealth);
        Assert.True(Play.Shown("Life3") && !Play.Shown("Life4"));
    }
}
