// One short test for each job of MissionDemo1 (shared/JOBS.md, 1 to 14).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionJobsTests : SceneTest
{
    public MissionJobsTests() : base("MissionDemo1")
    {
    }

    [Fact]
    public void flightChangesVelocitiesTurnsTheShipAndDrainsTheAfterburner()
    {
        press("Throttle", 1f);
        wait(0.5f);
        release("Throttle");
        wait(1);
        Assert.Equal("Set: 250", text("speedsettext"));
        Assert.Equal("Vel: 250", text("speedacttualtext"));
        Assert.Equal(0.5f, named("thruster").GetComponent<ThrusterScript>().thurst_percentage);

        press("Steer", new Vector2(1, 0));
        press("Roll", 1f);
        wait(0.5f);
        Assert.True(player.transform.forward.x > 0.2f);
        Assert.True(Mathf.Abs(player.transform.up.x) > 0.2f);

        press("Afterburner");
        wait(1);
        Assert.Equal("Set: 500", text("speedsettext"));
        Assert.True(named("afterburnergaugeimg").GetComponent<Image>().fillAmount < 1);
        release("Afterburner");
        tap("BrakeZero");
        wait(1);
        Assert.Equal("Set: 0", text("speedsettext"));
    }

    [Fact]
    public void gunsFireFromTheSelectedMountsAndBoltsDamageWhatTheyHit()
    {
        ShipScript enemy = enemyAhead(30);
        tap("Fire");
        Assert.Equal(2, count("LaserBolt(Clone)"));
        Assert.True(player.getEnergyPercent() < 1);
        tap("Fire");
        Assert.Equal(2, count("LaserBolt(Clone)"));
        wait(0.5f);
        Assert.Equal(0, count("LaserBolt(Clone)"));
        Assert.True(enemy.getShipHealthPercentages().shieldfront < 1);

        tap("NextGun");
        Assert.Equal("Mass Driver\n Ammo: 40", text("guntext"));
        Assert.Equal("Mass Driver icon", named("GunImage").GetComponent<Image>().sprite.name);
        Assert.Equal("ammo sight", named("crosshair").GetComponent<Image>().sprite.name);
        tap("Fire");
        Assert.Equal("Mass Driver\n Ammo: 39", text("guntext"));
        tap("FullGun");
        Assert.Equal("Full Guns", text("guntext"));
        Assert.Equal("full guns sight", named("crosshair").GetComponent<Image>().sprite.name);
        enemy.transform.position = new Vector3(0, 0, 500);
        wait(2);
        tap("Fire");
        Assert.Equal(2, count("LaserBolt(Clone)"));
        Assert.Equal(1, count("MassDriverBolt(Clone)"));
        wait(2);
        Assert.Equal(0, count("LaserBolt(Clone)") + count("MassDriverBolt(Clone)"));
    }

    static AudioSource lockAudio => player.GetComponents<AudioSource>()[1];

    [Fact]
    public void aSeekingMissileLocksFiresWhenLockedAndHomesOnTheTarget()
    {
        ShipScript enemy = enemyAhead(100);
        targetShip("Red 1");
        Assert.Equal("locking", lockAudio.clip.name);
        Assert.True(named("missilereticletopimg").activeSelf);
        tap("FireMissile");
        Assert.Equal(0, count("Heat Seeker(Clone)"));
        wait(2.1f);
        Assert.Equal("locked", lockAudio.clip.name);
        tap("FireMissile");
        Assert.Equal(1, count("Heat Seeker(Clone)"));
        Assert.Equal("Heat Seeker\n Ammo: 1", text("missiletext"));
        Assert.True(enemy.isSomeoneLockedOnMe());
        wait(3);
        Assert.Equal(0, count("Heat Seeker(Clone)"));
        Assert.Equal(1, count("Explosion(Clone)"));
        Assert.False(enemy.isSomeoneLockedOnMe());
        Assert.True(enemy.getShipHealthPercentages().shieldfront < 0.5f);

        enemy.setShipGoal(ShipGoalState.SHIPGOAL_ATTACK, player.gameObject);
        wait(2.1f);
        enemy.onFireMissileEvent();
        wait(0.1f);
        Assert.True(named("leftlockimage").activeSelf);
        Assert.True(named("rightlockimage").activeSelf);

        tap("NextMissile");
        Assert.Equal("Dumbfire\n Ammo: 4", text("missiletext"));
        tap("FireMissile");
        Assert.Equal(1, count("Dumbfire(Clone)"));
    }

    [Fact]
    public void decoysAreDroppedUntilNoneAreLeftSpoofAMissileAndExpire()
    {
        UnityEngine.Random.InitState(3);
        ShipScript enemy = enemyAhead(30);
        tap("Decoy");
        Assert.Equal("Decoys: 2", text("decoytext"));
        Assert.Equal(1, count("Decoy(Clone)"));
        enemy.setShipGoal(ShipGoalState.SHIPGOAL_ATTACK, player.gameObject);
        wait(2.1f);
        enemy.onFireMissileEvent();
        Assert.Equal(1, count("Heat Seeker(Clone)"));
        Assert.False(player.isSomeoneLockedOnMe());
        tap("Decoy");
        tap("Decoy");
        tap("Decoy");
        Assert.Equal("Decoys: 0", text("decoytext"));
        Assert.Equal(3, count("Decoy(Clone)"));
        wait(5);
        Assert.Equal(0, count("Decoy(Clone)"));
    }

    [Fact]
    public void targetingCyclesShipsAndACapshipsComponentsWithTheHudAndTargetCameraFollowing()
    {
        tap("NextTarget");
        Assert.EndsWith("Spirit : Arrow", text("targettext"));
        tap("NextTarget");
        Assert.EndsWith("Red 1 : Dralthi", text("targettext"));
        Assert.True(named("targetshippanel").activeSelf);
        Assert.Equal(5, named("targetlines").GetComponent<UnityEngine.UI.Extensions.UILineRenderer>().Points.Length);
        Transform camera = named("Target Camera").transform;
        Vector3 tocamera = (ship("Red 1").transform.position - camera.position).normalized;
        Assert.True(Vector3.Dot(camera.forward, tocamera) > 0.99f);

        clearNav1AndAutopilot();
        targetShip("Fralthi");
        Assert.EndsWith("Sub: <color=#1ADB66>Component_reactor </color>", text("targettext"));
        tap("NextTargetComponent");
        Assert.EndsWith("Sub: <color=#1ADB66>Component_engine </color>", text("targettext"));
        Assert.Equal(5, named("componentlines").GetComponent<UnityEngine.UI.Extensions.UILineRenderer>().Points.Length);
    }

    [Fact]
    public void wavesAndNavsCompleteTheAutopilotMovesTheWingAndTheMissionEndsByLanding()
    {
        tap("NextNav");
        Assert.Contains("Nav 1", text("nextnavtext"));
        tap("NextNav");
        Assert.Contains("Nav 2", text("nextnavtext"));
        Player.press("Autopilot", 1f);
        Assert.True(named("HUD").activeSelf);
        Assert.False(named("autopilotimage").activeSelf);

        debugKill("Red 1");
        wait(0.1f);
        Assert.NotNull(ship("Red 2"));
        debugKill("Red 2");
        debugKill("Red 3");
        Assert.True(named("autopilotimage").activeSelf);
        Player.press("Autopilot", 1f);
        Assert.False(named("HUD").activeSelf);
        wait(5.1f);
        Assert.True(named("HUD").activeSelf);
        Assert.True(Vector3.Distance(new Vector3(0, 0, 3000), player.transform.position) < 10);
        Assert.True(Vector3.Distance(ship("Spirit").transform.position, player.transform.position) < 30);
        Assert.False(mission.isComplete());

        debugKill("Fralthi");
        wait(0.1f);
        Assert.True(mission.isComplete());
        tap("NextNav");
        Player.press("Autopilot", 1f);
        wait(5.1f);
        player.transform.position = named("landing zone").transform.position;
        wait(0.1f);
        Assert.Equal("LandingCutscene", EngineHost.scenename);
    }

    [Fact]
    public void damageRegeneratesSparksKillsAndTheEjectedPlayerDies()
    {
        Vector3 front = player.transform.position + player.transform.forward * 4;
        player.applydamange(front, 20, null);
        float shield = player.getShipHealthPercentages().shieldfront;
        wait(1);
        Assert.True(player.getShipHealthPercentages().shieldfront > shield);
        Assert.False(named("sparks_heavy").activeSelf);
        player.applydamange(front, 50, null);
        player.applydamange(front, 50, null);
        wait(0.1f);
        Assert.True(named("sparks_heavy").activeSelf);
        Assert.True(named("ejectimage").activeSelf);

        debugKill("Red 1");
        wait(0.1f);
        Assert.Equal(1, count("Explosion(Clone)"));
        Assert.Equal(2, count("Dralthi"));
        ShipScript red2 = ship("Red 2");
        red2.applydamange(red2.transform.position, 999, player.gameObject);
        wait(0.1f);
        Assert.Equal("kill music", named("Music Manager").GetComponent<AudioSource>().clip.name);
        Assert.Equal("<color=#00FF00>[Red 2] I'm hit, I'm going down!</color>", text("commstext"));

        press("Eject");
        Assert.Equal(1, count("EjectPod(Clone)"));
        Assert.Equal(1, count("Arrow"));
        Assert.False(named("HUD").activeSelf);
        Vector3 deathview = Camera.main.transform.position;
        wait(14);
        Assert.Equal(deathview, Camera.main.transform.position);
        wait(1.1f);
        Assert.Equal("GameFlowScene", EngineHost.scenename);
    }

    [Fact]
    public void friendlyFireWarnsAt60AndMakesThePlayerATraitorAt200()
    {
        clearNav1AndAutopilot();
        ShipScript spirit = ship("Spirit");
        Vector3[] sides = { Vector3.forward, Vector3.right, -Vector3.forward, -Vector3.right };
        for (int i = 0; i < 6; i++)
        {
            spirit.applydamange(spirit.transform.position + sides[i % 4] * 4, 10, player.gameObject);
        }
        wait(0.1f);
        Assert.Equal("<color=#00FF00>[Spirit] Watch your fire!</color>", text("commstext"));
        for (int i = 6; i < 20; i++)
        {
            spirit.applydamange(spirit.transform.position + sides[i % 4] * 4, 10, player.gameObject);
        }
        Assert.Equal(Alignment.ALIGN_ENEMY, spirit.alignment);
        wait(3.1f);
        Assert.Equal("<color=#00FF00>[Spirit] Traitor! Open fire!</color>", text("commstext"));
        debugKill("Fralthi");
        wait(0.1f);
        Assert.False(mission.isComplete());
    }

    [Fact]
    public void commsMenuSendsLinesInTurnAndOrdersTheWingmen()
    {
        tap("CommsShow");
        Assert.Equal("", text("commsmenutext"));
        targetShip("Red 1");
        Assert.Contains("1)</color>\t<color=#FF0000>Taunt", text("commsmenutext"));
        Assert.Contains("2)</color>\t<color=#0000FF>Break and attack", text("commsmenutext"));
        tap("1Pressed");
        Assert.Equal("", text("commsmenutext"));
        Assert.Equal("<color=#00FF00>[Maniac] You fly like a rock!</color>", text("commstext"));
        wait(3);
        Assert.Equal("<color=#00FF00>[Red 1] You fly like a rock!</color>", text("commstext"));
        wait(3);
        Assert.Equal("", text("commstext"));

        tap("CommsShow");
        tap("2Pressed");
        Assert.Equal("<color=#00FF00>[Maniac] Break and attack!</color>", text("commstext"));
        tap("CommsShow");
        Assert.Contains("2)</color>\t<color=#0000FF>Form on my wing", text("commsmenutext"));
        tap("3Pressed");
        wait(0.1f);
        Assert.Equal(ship("Red 1").gameObject, ship("Spirit").getTarget());
        wait(3);
        Assert.Equal("<color=#00FF00>[Spirit] Roger that.</color>", text("commstext"));
    }

    [Fact]
    public void aiShipsHoldFormationCloseInFireMissilesDropDecoysAndSteerAway()
    {
        System.IO.TextWriter output = System.Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        ShipScript red1 = ship("Red 1");
        float distance = Vector3.Distance(red1.transform.position, player.transform.position);
        press("Throttle", 1f);
        wait(0.5f);
        release("Throttle");
        wait(1.5f);
        Assert.Equal(player.gameObject, red1.getTarget());
        Assert.True(Vector3.Distance(red1.transform.position, player.transform.position) < distance - 100);
        Vector3 slot = player.transform.position - player.transform.right * 20 - player.transform.forward * 10;
        Assert.True(Vector3.Distance(ship("Spirit").transform.position, slot) < 30);

        targetShip("Red 1");
        wait(2.1f);
        tap("FireMissile");
        wait(0.1f);
        Assert.Equal(2, red1.getNumDecoysRemaining());
        wait(3);
        Assert.True(player.getShipHealthPercentages().shieldfront < 1);
        System.Console.SetOut(output);
        Assert.Contains("[Red 1] collsion with Arrow", log.ToString());
        wait(31 - Time.timeSinceLevelLoad);
        Assert.Equal(1, red1.transform.Find("Heat Seeker mount").GetComponent<MountScript>().ammo_remaining);
    }

    static Transform mainCamera => Camera.main.transform;

    [Fact]
    public void camerasSwitchViewsWithTheHudAndCockpitOnlyInFront()
    {
        GameObject cockpitmesh = named("cockpitmesh");
        Assert.Equal(named("cockpit").transform.position, mainCamera.position);
        Assert.True(cockpitmesh.activeSelf);
        tap("LeftCamera");
        Assert.True(-Vector3.right == mainCamera.forward);
        Assert.False(named("HUD").activeSelf);
        Assert.False(cockpitmesh.activeSelf);
        tap("RightCamera");
        Assert.True(Vector3.right == mainCamera.forward);
        tap("RearCamera");
        Assert.True(-Vector3.forward == mainCamera.forward);
        tap("ChaseCamera");
        Assert.True(mainCamera.position.z < -10 && mainCamera.position.y > 1);
        tap("AutopilotCamera");
        Assert.True(Vector3.Dot(mainCamera.forward, (player.transform.position - mainCamera.position).normalized) > 0.99f);
        Assert.Equal(mainCamera.rotation, named("Background Camera").transform.rotation);
        tap("FrontCamera");
        Assert.True(named("HUD").activeSelf);
        Assert.True(cockpitmesh.activeSelf);
        Assert.True(Vector3.forward == mainCamera.forward);
    }

    [Fact]
    public void hudShowsGaugesWeaponsRadarPanelsAndTheDamageReport()
    {
        wait(2);
        Assert.Equal("Time: 00:00:02", text("timertext"));
        Assert.Equal("Laser icon", named("GunImage").GetComponent<Image>().sprite.name);
        Assert.Equal("Heat Seeker icon", named("MissileImage").GetComponent<Image>().sprite.name);
        Assert.Equal("Decoys: 3", text("decoytext"));
        Assert.Contains("Nav 2", text("nextnavtext"));
        Image[] pips = EngineHost.sceneObjects().Where(o => o.name == "pip(Clone)" && o.activeSelf).Select(o => o.GetComponent<Image>()).ToArray();
        Assert.Equal(3, pips.Length);
        Assert.Contains(pips, p => p.color.Equals(Color.red));
        Assert.Contains(pips, p => p.color.Equals(Color.blue));
        Assert.Contains(pips, p => p.color.Equals(new Color(0, 179 / 255f, 1)));
        targetShip("Red 1");
        Assert.Single(pips, p => p.transform.localScale.x == 1.2f);
        Assert.Equal(Color.red, pips.Single(p => p.transform.localScale.x == 1.2f).color);

        tap("DamageReportShow");
        Assert.Equal("Damage Report\nShields front 100 rear 100\nEngine 100\nAfterburner 100\nArmor front 100 rear 100 left 100 right 100", text("damagetext"));
        Vector3 left = player.transform.position - player.transform.right * 4;
        player.applydamange(left, 50, null);
        player.applydamange(left, 50, null);
        wait(0.02f);
        Assert.Equal("Damage Report\nShields front 100 rear 0\nEngine 17\nAfterburner 100\nArmor front 100 rear 100 left 0 right 100", text("damagetext"));
        Assert.Equal(0, named("playershippanel").transform.Find("armorleft").GetComponent<Image>().fillAmount);
        Assert.Equal(Color.red, named("playershippanel").transform.Find("shipimage").GetComponent<Image>().color);
        Assert.Equal(1, named("targetshippanel").transform.Find("armorleft").GetComponent<Image>().fillAmount);
        tap("DamageReportShow");
        Assert.Equal("", text("damagetext"));
    }

    [Fact]
    public void musicFollowsKillsDeathsAndTheMission()
    {
        AudioSource music = named("Music Manager").GetComponent<AudioSource>();
        Assert.Equal("combat music", music.clip.name);
        debugKill("Spirit");
        Assert.Equal("friendly died music", music.clip.name);
        wait(5);
        Assert.Equal("combat music", music.clip.name);
        ShipScript red1 = ship("Red 1");
        red1.applydamange(red1.transform.position, 999, player.gameObject);
        wait(0.1f);
        Assert.Equal("kill music", music.clip.name);
        debugKill("Red 2");
        debugKill("Red 3");
        wait(4);
        Assert.Equal("no enemies music", music.clip.name);
        Player.press("Autopilot", 1f);
        wait(5.1f);
        debugKill("Fralthi");
        wait(20);
        Assert.Equal("mission complete music", music.clip.name);
        press("Eject");
        Assert.Equal("death music", music.clip.name);
    }

    [Fact]
    public void inGameMenuPausesAndItsButtonsWork()
    {
        GameObject menu = named("InGameMenu");
        Assert.False(menu.activeSelf);
        tap("InGameMenu");
        Assert.True(menu.activeSelf);
        float paused = Time.time;
        wait(1);
        Assert.Equal(paused, Time.time);
        click("InGameMenu", "onShowKeysButtonClick");
        Assert.True(named("KeysMenu").activeSelf);
        click("KeysMenu", "onReturnButtonClick");
        Assert.False(named("KeysMenu").activeSelf);
        click("InGameMenu", "onShowObjectivesButtonClick");
        Assert.True(named("ObjectivesMenu").activeSelf);
        tap("InGameMenu");
        Assert.False(menu.activeSelf);
        Assert.Equal(1, Time.timeScale);
        tap("InGameMenu");
        click("InGameMenu", "onReturnButtonClick");
        Assert.False(menu.activeSelf);
        wait(1);
        Assert.True(Time.time > paused + 0.9f);
        tap("InGameMenu");
        click("InGameMenu", "onQuitButtonClick");
        Assert.True(EngineHost.quitrequested);
    }
}
