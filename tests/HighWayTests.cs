/*
 * End-to-end checks of the HighWay scene. Each test starts a run with Play.Start, sometimes
 * passing Name=count settings, and then drives it with Play.Do commands such as wait, tap and
 * hold, or polls with Play.Until. The text that these calls return carries what the program
 * printed, so the sound, leaderboard and crash lines are checked by searching it. The other checks
 * read script fields, tags, Play.Shown, PlayerPrefs and Engine's coroutines, scene and quit
 * fields, and some tests set script fields directly to reach a state quickly.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class HighWayTests
{
    /// <summary>
    /// Counts the running coroutines whose body type's name contains SpawnCars, which is the number
    /// of live spawning loops.
    /// </summary>
    static int SpawnLoops()
    {
        return Engine.coroutines.Count(c => c.body.GetType().Name.Contains("SpawnCars"));
    }

    /// <summary>Puts the object there for a frame, as a car that drives into it would be.</summary>
    static void MoveTo(GameObject obj, float x, float z)
    {
        obj.transform.position = new Vector3(x, 1f, z);
        Play.Do("wait 0.03");
    }

    [Fact]
    public void TheGroundScrollsAndATileBehindIsMovedInFront()
    {
        Play.Start("HighWay");
        Transform tile = Play.Find("Ground1").transform;
        Play.Do("wait 1");
        // After one second the tile sits between z -125 and -119; by 4.1 s it has been moved ahead
        // to beyond z 500.
        Assert.InRange(tile.position.z, -125f, -119f);
        Play.Do("wait 3.1");
        Assert.True(tile.position.z > 500f);
    }

    [Fact]
    public void TouchesSteerThePlayerUpToTheEdges()
    {
        Play.Start("HighWay");
        Transform player = Play.Find("Player").transform;
        Play.Do("hold right 0.5");
        // Half a second of holding right reaches about x 30. Two more seconds stop near 44, and
        // three seconds left stop between -45 and -43.1, so the edges lie at about ±44.
        Assert.InRange(player.position.x, 29f, 31f);
        Play.Do("hold right 2");
        Assert.InRange(player.position.x, 43f, 45f);
        Play.Do("hold left 3");
        Assert.InRange(player.position.x, -45f, -43.1f);
    }

    [Fact]
    public void TheDistanceBringsSpeedStepsAndOneSpawningLoop()
    {
        Play.Start("HighWay");
        Movement movement = Play.Get<Movement>("Player");
        InGameUIDisplay display = InGameUIDisplay.Instance;
        // Play.Until returns what was printed while waiting. By distance 30 the speed is -128 and
        // Reving was printed once. No Reving follows by 50, where the speed is -136, and it comes
        // again by 90 at -144, so each step adds 8 to the negative speed.
        string said = Play.Until(() => display.distance == 30);
        Assert.Equal("Distance 30", Play.Text("Distance"));
        Assert.Equal(-128, movement.playerSpeed);
        Assert.Single(Regex.Matches(said, "Reving"));
        said = Play.Until(() => display.distance == 50);
        Assert.Equal(-136, movement.playerSpeed);
        Assert.DoesNotContain("Reving", said);
        said = Play.Until(() => display.distance == 90);
        Assert.Equal(-144, movement.playerSpeed);
        Assert.Contains("Reving", said);
        Assert.Equal(1, SpawnLoops());
        // Even at distance 270 only one spawning loop runs; the larger second argument allows for
        // the longer wait.
        Play.Until(() => display.distance == 270, 80f);
        Assert.Equal(1, SpawnLoops());
    }

    [Fact]
    public void TrafficComesSizedByItsSpriteAndGoesBackToItsPools()
    {
        Play.Start("HighWay");
        string said = "";
        // Every second for 240 seconds, each active car's Car child must have a collider height
        // that matches its sprite: 65, 40 or 15 for the named sprites and 21 for any other. Only
        // texting drivers carry one child tagged Cellphone.
        for (int second = 0; second < 240; second++)
        {
            said += Play.Do("wait 1");
            foreach (GameObject car in Play.Cars("TextingDriver").Concat(Play.Cars("NormalDriver")))
            {
                Transform body = car.transform.FindChild("Car");
                string sprite = body.GetComponent<SpriteRenderer>().sprite.name;
                Vector3 size = body.GetComponent<BoxCollider>().size;
                Assert.Equal(sprite == "set1_0" ? 65f : sprite == "set3_0" ? 40f : sprite == "set2_5" || sprite == "set2_7" ? 15f : 21f, size.y);
                Assert.Equal(car.tag == "TextingDriver", body.childCount == 1 && body.GetChild(0).tag == "Cellphone");
            }
        }
        Assert.DoesNotContain("Exception", said);
        // A texter that goes inactive within the wait limit of 10 is parked at x 300 or more, and
        // its phone no longer has a parent.
        Play.Until(() => Play.Cars("TextingDriver").Any());
        GameObject texter = Play.Cars("TextingDriver")[0];
        Transform phone = texter.transform.FindChild("Car").GetChild(0);
        Play.Until(() => texter.tag == "InactiveCars", 10f);
        Assert.True(texter.transform.position.x >= 300f);
        Assert.Null(phone.parent);
    }

    [Fact]
    public void CrashedNormalDriversBringACopThatOilCrashes()
    {
        Play.Start("HighWay", "Oil=1", "Missiles=10");
        // Up to ten tries: wait for a normal driver within 35 of z 0, fire PowerUp4 (the EMP,
        // using the Missiles stock of 10), and stop as soon as a Police car exists.
        for (int i = 0; i < 10 && GameObject.FindGameObjectWithTag("Police") == null; i++)
        {
            Play.Until(() => Play.Cars("NormalDriver").Any(c => c.transform.position.z is > -35f and < 35f));
            Play.Do("tap PowerUp4", "wait 1");
        }
        GameObject cop = GameObject.FindGameObjectWithTag("Police");
        Assert.True(Play.Get<SpawnManager>("SpawnManager").copLevels > 10);
        Assert.True(Play.Get<Animator>("Sirens").enabled);
        // Steering under the cop's x and tapping PowerUp2 (the oil slick) sends it off the road:
        // it is tagged InactiveCops at once, and its sirens are off one second later.
        Play.SteerTo(cop.transform.position.x);
        string said = Play.Do("tap PowerUp2", "wait 1");
        Assert.Contains("off the road: OilSlick", said);
        Assert.Equal("InactiveCops", cop.tag);
        Assert.Equal(0, Play.Get<SpawnManager>("SpawnManager").currentActiveCops);
        Play.Do("wait 1");
        Assert.False(Play.Get<Animator>("Sirens").enabled);
    }

    [Fact]
    public void APickupOnTheRoadIsCollectedIntoItsStock()
    {
        Play.Start("HighWay", "Smoke=1");
        GameObject pickup = Play.Find("Shield");
        Vector3 parked = pickup.transform.position;
        // handlePossPowerUp(2) puts the parked Shield pickup on the road at z 252; collecting it
        // returns it to its parked x and z.
        pickup.GetComponent<PowerUpSpawn>().handlePossPowerUp(2);
        Assert.Equal(252f, pickup.transform.position.z);
        Play.SteerTo(pickup.transform.position.x);
        Play.Until(() => pickup.transform.position.x == parked.x, 10f);
        Assert.Equal(parked.z, pickup.transform.position.z);
        int stock = Play.Get<PowerUps>("PowerUps").getSmoke;
        // The Shield pickup adds to the Smoke stock, here from 1 to 3 or 4, saves it under the
        // same key, and lights PowerUp1's animator for at most 1.1 s.
        Assert.InRange(stock, 3, 4);
        Assert.Equal(stock, PlayerPrefs.GetInt("Smoke"));
        Assert.True(Play.Get<Animator>("PowerUp1").enabled);
        Play.Do("wait 1.1");
        Assert.False(Play.Get<Animator>("PowerUp1").enabled);
    }

    [Fact]
    public void TheCopPickupResetsTheCopLevelSoCopsComeBackOnlyAfterNewCrashes()
    {
        Play.Start("HighWay");
        SpawnManager spawnManager = Play.Get<SpawnManager>("SpawnManager");
        spawnManager.copLevels = 30;
        Assert.Single(GameObject.FindGameObjectsWithTag("Police"));
        // The Cop pickup's collision removes every police car and resets copLevels to 0 at once,
        // with no frame run in between.
        Play.Get<PowerUpSpawn>("Cop").HandleCollision();
        Assert.Empty(GameObject.FindGameObjectsWithTag("Police"));
        Assert.Equal(0, spawnManager.copLevels);
        spawnManager.copLevels = 10;
        Assert.Empty(GameObject.FindGameObjectsWithTag("Police"));
    }

    [Fact]
    public void EachPowerUpButtonFiresItsItemAndTakesOneFromItsStock()
    {
        // PowerUp1 spends Smoke and counts ShieldUsed, PowerUp2 spends Oil, PowerUp3 spends
        // Caltrop, and PowerUp4 spends Missiles and counts EMPUsed; each stock starts at 1, so one
        // tap empties it.
        Play.Start("HighWay", "Smoke=1", "Oil=1", "Caltrop=1", "Missiles=1");
        PlayerCollisions player = Play.Get<PlayerCollisions>("Player");
        Play.Do("wait 1.1", "tap PowerUp1");
        Assert.True(Play.Shown("PlayerShield") && player.shieldActive);
        foreach (string[] fired in new[] { new[] { "PowerUp2", "OilSlick" }, new[] { "PowerUp3", "Caltrop" } })
        {
            Play.Do("wait 1.1", "tap " + fired[0]);
            // Of the objects with that tag, only the one just laid has a parent: a Ground tile,
            // with the item 10 to 20 units behind z 0.
            GameObject laid = GameObject.FindGameObjectsWithTag(fired[1]).Single(o => o.transform.parent != null);
            Assert.Equal("Ground", laid.transform.parent.tag);
            Assert.InRange(laid.transform.position.z, -20f, -10f);
        }
        Play.Do("wait 1.1", "tap PowerUp4");
        Assert.True(Play.Shown("PlayerEMP") && player.empActive);
        Play.Do("wait 0.9");
        Assert.False(Play.Shown("PlayerEMP") || player.empActive);
        foreach (string stock in new[] { "Smoke", "Oil", "Caltrop", "Missiles" }) Assert.Equal(0, PlayerPrefs.GetInt(stock));
        foreach (string used in new[] { "Shield", "Oil", "Caltrop", "EMP" }) Assert.Equal(1, PlayerPrefs.GetInt(used + "Used"));
    }

    [Fact]
    public void TheEmpCrashesTextersAndNormalDriversButNotPolice()
    {
        Play.Start("HighWay", "Missiles=1");
        Play.Until(() => Play.Cars("TextingDriver").Any() && Play.Cars("NormalDriver").Any());
        SpawnManager spawnManager = Play.Get<SpawnManager>("SpawnManager");
        spawnManager.copLevels = 11;
        GameObject texter = Play.Cars("TextingDriver")[0], normal = Play.Cars("NormalDriver")[0];
        GameObject cop = GameObject.FindGameObjectWithTag("Police");
        Play.Do("wait 1.1");
        // Every active car is first sent to z 250 for a frame, so only the three objects placed
        // below are near the player when the EMP fires.
        foreach (GameObject car in Play.Cars("TextingDriver").Concat(Play.Cars("NormalDriver"))) MoveTo(car, 0f, 250f);
        texter.transform.position = new Vector3(20f, 1f, 20f);
        normal.transform.position = new Vector3(-20f, 1f, 25f);
        cop.transform.position = new Vector3(-20f, 1f, -20f);
        Play.Do("tap PowerUp4", "wait 1.1");
        // The EMP crashed the texter and the normal driver, counted one texter and raised
        // copLevels from 11 to 21, while the police car stays active.
        Assert.Equal(1, PlayerPrefs.GetInt("TotalTexters"));
        Assert.Equal("InactiveCars", texter.tag);
        Assert.Equal("InactiveCars", normal.tag);
        Assert.Equal(21, spawnManager.copLevels);
        Assert.True(cop.GetComponent<CopBehavior>().isActive);
    }

    [Fact]
    public void HitsTakeLivesOrTheShieldUntilContinueIsOffered()
    {
        Play.Start("HighWay", "Smoke=1");
        PlayerLife life = Play.Get<PlayerLife>("Player");
        Play.Get<SpawnManager>("SpawnManager").copLevels = 11;
        Play.Until(() => Play.Cars("NormalDriver").Any());
        GameObject car = Play.Cars("NormalDriver")[0];
        // One car hit takes 25 of the 100 health and hides Life4; with the shield up, the next hit
        // leaves 75 and uses up the shield.
        MoveTo(car, 0f, 0f);
        Assert.Equal(75, life.playerHealth);
        Assert.False(Play.Shown("Life4"));
        Assert.True(Play.Shown("Life3"));
        MoveTo(car, 0f, 200f);
        Play.Do("wait 1", "tap PowerUp1");
        MoveTo(car, 0f, 0f);
        Assert.Equal(75, life.playerHealth);
        Assert.False(Play.Shown("PlayerShield") || life.GetComponent<PlayerCollisions>().shieldActive);
        Play.Do("wait 1");
        Assert.Equal("InactiveCars", car.tag);
        GameObject cop = GameObject.FindGameObjectWithTag("Police");
        // Backing the cop off to z -50 between contacts makes each contact a new hit: 75 - 3 × 25
        // = 0, which offers Continue and stops movement.
        for (int hit = 0; hit < 3; hit++)
        {
            MoveTo(cop, 0f, 0f);
            MoveTo(cop, 0f, -50f);
        }
        Assert.Equal(0, life.playerHealth);
        Assert.True(Play.Shown("Continue") && Play.Shown("NoContinue"));
        Assert.False(Play.Get<Movement>("Player").canMove);
    }

    [Fact]
    public void ContinuePlaysOnWithFullLivesAndNoContinueEndsTheRun()
    {
        Play.Start("HighWay");
        PlayerLife life = Play.Get<PlayerLife>("Player");
        life.playerHealth = -100;
        Play.Do("tap Continue");
        Assert.Equal(100, life.playerHealth);
        Assert.True(Enumerable.Range(1, 4).All(i => Play.Shown("Life" + i)));
        Assert.False(Play.Shown("Continue"));
        Assert.True(Play.Get<Movement>("Player").canMove);
        Assert.Equal(1, PlayerPrefs.GetInt("ContinuesPurchased"));
        life.playerHealth = -100;
        Play.Do("tap NoContinue");
        Assert.False(Play.Shown("Continue") || Play.Shown("NoContinue"));
        Assert.True(new[] { "Restart", "Menu", "Quit", "SubmitScore", "Leadboards" }.All(Play.Shown));
    }

    [Fact]
    public void PauseStopsTheRoadAndSoundStaysMutedIntoTheNextRun()
    {
        string started = Play.Start("HighWay") + Play.Do("wait 2.1");
        Assert.Contains("[sound] Texty looped at volume 0.1", started);
        Play.Get<PowerUpSpawn>("Life").handlePossPowerUp(2);
        Play.Until(() => Play.Cars("NormalDriver").Any() || Play.Cars("TextingDriver").Any());
        // The ground, a pickup put on the road and one car stand for everything that scrolls.
        // Pausing must freeze all three z values for a second, and unpausing must move each of
        // them again within 0.1 s.
        Transform[] moving = { Play.Find("Ground1").transform, Play.Find("Life").transform,
                               Play.Cars("NormalDriver").Concat(Play.Cars("TextingDriver")).First().transform };
        Play.Do("tap Pause");
        float[] at = moving.Select(t => t.position.z).ToArray();
        Play.Do("wait 1");
        Assert.True(Play.Shown("PauseMenu"));
        Assert.Equal(at, moving.Select(t => t.position.z));
        Play.Do("tap Pause", "wait 0.1");
        Assert.False(Play.Shown("PauseMenu"));
        Assert.True(moving.Zip(at, (t, z) => t.position.z != z).All(b => b));

        Play.Do("tap SoundOn");
        Assert.True(AudioManager.IsMuted && Play.Shown("SoundOff") && !Play.Shown("SoundOn"));
        // Mute lasts into a new Play.Start: the next run's music prints as muted and the SoundOff
        // button is shown.
        string next = Play.Start("HighWay") + Play.Do("wait 2.1");
        Assert.Contains("Texty looped at volume 0.1 (muted)", next);
        Assert.True(Play.Shown("SoundOff"));
        Play.Do("tap SoundOff");
        Assert.False(AudioManager.IsMuted);
        Assert.True(Play.Shown("SoundOn"));
    }

    [Fact]
    public void RestartAndMenuLoadTheMenuAndQuitQuits()
    {
        foreach (string button in new[] { "Restart", "Menu" })
        {
            Play.Start("HighWay");
            Play.Do("tap Pause", "tap " + button);
            // Restart loads the Menu scene too, not HighWay.
            Assert.Equal("Menu", Engine.scene);
        }
        Play.Start("HighWay");
        Play.Do("tap Pause", "tap Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void SubmitScoreReportsTheDistanceAndLeadboardsShowsTheBoard()
    {
        Play.Start("HighWay");
        Play.Do("wait 5");
        Play.Get<PlayerLife>("Player").playerHealth = -100;
        Play.Do("tap NoContinue");
        // The score reported is the number after "Distance " in the on-screen text, after 5 s of
        // driving.
        string distance = Play.Text("Distance").Split(' ')[1];
        Assert.Contains("score " + distance + " reported", Play.Do("tap SubmitScore"));
        Assert.Contains("[leaderboard] board shown: ", Play.Do("tap Leadboards"));
    }
}
