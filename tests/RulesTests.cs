// The rules, branches and error paths that MissionDemo1's jobs rest on, related cases grouped.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks MissionDemo1's game rules through the SceneTest helpers. Each fact places or targets
/// ships, taps actions, lets game time run, and then reads ship health, object counts and HUD text.
/// The facts cover layered damage, gun energy and ammo, missile locks, decoys, friendly fire, the
/// comms menu and queue, wave and nav progress, and capship components. Waits of 2.1 s come before
/// each missile launch that expects a lock to have formed.
/// </summary>
public class RulesTests : SceneTest
{
    public RulesTests() : base("MissionDemo1")
    {
    }

    /// <summary>
    /// Hit point 4 units out from the ship's centre along direction. applydamange picks the side,
    /// and so the shield and armour, from where this point lies, so direction should be a unit
    /// vector.
    /// </summary>
    static Vector3 side(ShipScript s, Vector3 direction) => s.transform.position + direction * 4;

    [Fact]
    public void damageGoesThroughTheShieldThenTheArmourOfTheSideHitThenTheCore()
    {
        ShipScript enemy = enemyAhead(100);
        Vector3 forward = enemy.transform.forward;
        Vector3 right = enemy.transform.right;
        // A hit of exactly 40 empties the front shield without touching the front armour, which
        // still reads 1.
        enemy.applydamange(side(enemy, forward), 40, null);
        Assert.Equal(0, enemy.getShipHealthPercentages().shieldfront);
        Assert.Equal(1, enemy.getShipHealthPercentages().armorfront);
        // With the shield empty, all 30 lands on the front armour: (80 − 30) / 80 = 50/80.
        enemy.applydamange(side(enemy, forward), 30, null);
        Assert.Equal(50f / 80, enemy.getShipHealthPercentages().armorfront, 3);
        // The small forward tilt keeps this hit off the rear. With the front shield already empty,
        // all 30 reaches the right armour (70 − 30 = 40), and the left armour is untouched.
        enemy.applydamange(side(enemy, (right + forward * 0.1f).normalized), 30, null);
        Assert.Equal(40f / 70, enemy.getShipHealthPercentages().armorright, 3);
        Assert.Equal(1, enemy.getShipHealthPercentages().armorleft);
        // The rear shield holds 40, so 30 leaves 10/40 and reaches neither the rear armour nor the
        // core.
        enemy.applydamange(side(enemy, -forward), 30, null);
        Assert.Equal(10f / 40, enemy.getShipHealthPercentages().shieldrear, 3);
        Assert.Equal(1, enemy.getShipHealthPercentages().armorrear);
        Assert.Equal(1, enemy.getCorePercentage());
        // Of these 60, 50 clears the remaining front armour and the other 10 reaches the core,
        // which then reads 0.
        enemy.applydamange(side(enemy, forward), 60, null);
        Assert.Equal(0, enemy.getShipHealthPercentages().armorfront);
        Assert.Equal(0, enemy.getCorePercentage());
        // Three Dralthi remain after a short wait because a core at 0 does not yet remove the
        // ship; the next 10 does, leaving two.
        wait(0.1f);
        Assert.Equal(3, count("Dralthi"));
        enemy.applydamange(side(enemy, forward), 10, null);
        wait(0.1f);
        Assert.Equal(2, count("Dralthi"));
    }

    [Fact]
    public void gunsNeedEnergyAmmoAndTheRefireDelay()
    {
        // 25 shots 0.5 s apart, spaced beyond the refire delay, so only energy limits them; the
        // meter must end below 10% yet never go negative.
        for (int i = 0; i < 25; i++)
        {
            wait(0.5f);
            tap("Fire");
        }
        Assert.True(player.getEnergyPercent() < 0.1f);
        Assert.True(player.getEnergyPercent() >= 0);

        tap("NextGun");
        MountScript massdriver = player.transform.Find("MassDriverBolt mount").GetComponent<MountScript>();
        // With one round loaded, two shots 0.5 s apart give a single bolt, and the gun text then
        // shows 0 rounds left.
        massdriver.ammo_remaining = 1;
        wait(1);
        tap("Fire");
        wait(0.5f);
        tap("Fire");
        Assert.Equal(1, count("MassDriverBolt(Clone)"));
        Assert.Equal("Mass Driver\n Ammo: 0", text("guntext"));
    }

    [Fact]
    public void aNewTargetRestartsTheLockALostOneDropsItAndADumbfireMissileNeedsNone()
    {
        // Red 1 is parked 200 ahead. Locking it and then tapping NextTarget moves off it, so the
        // 2.1 s of lock are lost and the heat seeker stays in its mount.
        enemyAhead(200);
        targetShip("Red 1");
        wait(2.1f);
        tap("NextTarget");
        tap("FireMissile");
        Assert.Equal(0, count("Heat Seeker(Clone)"));
        // A dumbfire launches at once with no lock.
        tap("NextMissile");
        tap("FireMissile");
        Assert.Equal(1, count("Dumbfire(Clone)"));
        tap("NextMissile");
        MountScript seeker = player.transform.Find("Heat Seeker mount").GetComponent<MountScript>();
        // Empty ammo blocks the seeker even after the full lock wait.
        seeker.ammo_remaining = 0;
        wait(2.1f);
        tap("FireMissile");
        Assert.Equal(0, count("Heat Seeker(Clone)"));

        seeker.ammo_remaining = 1;
        targetShip("Red 1");
        wait(2.1f);
        // Killing the locked target drops the lock, so no seeker launches and its one round is
        // kept.
        tap("DebugKill");
        wait(0.1f);
        tap("FireMissile");
        Assert.Equal(0, count("Heat Seeker(Clone)"));
        Assert.Equal(1, seeker.ammo_remaining);
    }

    [Fact]
    public void aDecoySpoofsOnlyAMissileNearItAndNotAlways()
    {
        ShipScript enemy = enemyAhead(30);
        tap("Decoy");
        wait(2.1f);
        Random.InitState(2); // draws 0.77, above the seeker's spoof chance of 0.3
        enemy.onFireMissileEvent();
        Assert.True(player.isSomeoneLockedOnMe());
        wait(1);
        Assert.False(player.isSomeoneLockedOnMe());

        // Moved 100 ahead, the enemy launches its missile well away from the decoy just dropped,
        // and the player is still locked on.
        enemy.transform.position = new Vector3(0, 0, 100);
        tap("Decoy");
        wait(2.1f);
        Random.InitState(3);
        enemy.onFireMissileEvent();
        Assert.True(player.isSomeoneLockedOnMe());

        wait(1.2f);
        Random.InitState(3); // draws 0.29, below it
        // This decoy is dropped 1.2 s into the missile's flight, close to it. Reseeding to 3 gives
        // the low roll, so within 10 s the seeker is gone and the left lock image is off.
        tap("Decoy");
        wait(10);
        Assert.Equal(0, count("Heat Seeker(Clone)"));
        Assert.False(named("leftlockimage").activeSelf);
    }

    [Fact]
    public void onlyThePlayersDamageToAFriendlyCountsAsFriendlyFire()
    {
        ShipScript spirit = ship("Spirit");
        ShipScript red1 = ship("Red 1");
        // The player's 59 on Spirit, Red 1's 30 on Spirit and the player's 30 on the enemy Red 1
        // together draw no warning.
        spirit.applydamange(side(spirit, spirit.transform.forward), 59, player.gameObject);
        spirit.applydamange(side(spirit, -spirit.transform.forward), 30, red1.gameObject);
        red1.applydamange(side(red1, red1.transform.forward), 30, player.gameObject);
        wait(0.1f);
        Assert.Equal("", text("commstext"));
        // The player's total on Spirit reaches 59 + 1 = 60, the first point at which Spirit warns;
        // Red 1's damage never counted toward it.
        spirit.applydamange(side(spirit, -spirit.transform.forward), 1, player.gameObject);
        wait(0.1f);
        Assert.Equal("<color=#00FF00>[Spirit] Watch your fire!</color>", text("commstext"));
        // A further 140 from the player turns Spirit hostile.
        spirit.applydamange(side(spirit, -spirit.transform.forward), 140, player.gameObject);
        Assert.Equal(Alignment.ALIGN_ENEMY, spirit.alignment);
    }

    [Fact]
    public void commOptionOneDependsOnTheTargetAndDoesNothingWithoutOne()
    {
        // With no target, option 1 leaves the comms text empty.
        tap("CommsShow");
        tap("1Pressed");
        wait(0.1f);
        Assert.Equal("", text("commstext"));
        tap("CommsShow");
        // While nav 1 is unfinished, both a wingman and the carrier offer Request status.
        targetShip("Spirit");
        Assert.Contains("Request status", text("commsmenutext"));
        targetShip("Tiger's Claw");
        Assert.Contains("Request status", text("commsmenutext"));
        tap("CommsShow");
        // After the waves are cleared, the autopilot reaches nav 2 and the Fralthi dies, the
        // carrier offers Request landing instead; its reply arrives within 3 s.
        clearNav1AndAutopilot();
        debugKill("Fralthi");
        tap("CommsShow");
        targetShip("Tiger's Claw");
        Assert.Contains("Request landing", text("commsmenutext"));
        tap("1Pressed");
        Assert.Equal("<color=#00FF00>[Maniac] Requesting permission to land.</color>", text("commstext"));
        wait(3);
        Assert.Equal("<color=#00FF00>[Tiger's Claw] Permission granted, welcome home.</color>", text("commstext"));
    }

    [Fact]
    public void commQueueKeepsALineWithAVideoForItsLengthThenTheNext()
    {
        CommQueue queue = named("Comm Queue").GetComponent<CommQueue>();
        // A 5 s video keeps its caption for the clip's length: at 4.9 s it still shows, and at 5.1
        // s the second line has replaced it and the video player is hidden.
        queue.add(new CommLine { caption = "first", speaker = "A", video = new UnityEngine.Video.VideoClip("talk", 5) });
        queue.add(new CommLine { caption = "second", speaker = "B" });
        wait(0.1f);
        Assert.True(named("Video Player").activeSelf);
        wait(4.8f);
        Assert.Equal("<color=#00FF00>[A] first</color>", text("commstext"));
        wait(0.2f);
        Assert.Equal("<color=#00FF00>[B] second</color>", text("commstext"));
        Assert.False(named("Video Player").activeSelf);
    }

    [Fact]
    public void keyTwoAlternatesBreakAndAttackWithFormOnMyWing()
    {
        targetShip("Red 1");
        // Each open, press 2, reopen round flips the option shown under key 2 to the next entry.
        foreach (string next in new[] { "Form on my wing", "Break and attack", "Form on my wing" })
        {
            tap("CommsShow");
            tap("2Pressed");
            tap("CommsShow");
            Assert.Contains("2)</color>\t<color=#0000FF>" + next, text("commsmenutext"));
            tap("CommsShow");
        }
    }

    [Fact]
    public void theSecondWaveStartsOnlyWhenTheFirstIsClearedAndTheNavWithIt()
    {
        // Wave 2 starts as soon as Red 1, the first wave, dies. Autopilot stays unavailable until
        // Red 2 and Red 3 of the second wave are dead too.
        Assert.False(named("Wave 2").activeSelf);
        debugKill("Red 1");
        wait(0.1f);
        Assert.True(named("Wave 2").activeSelf);
        Assert.False(mission.canAutoPilot());
        debugKill("Red 2");
        wait(0.1f);
        Assert.False(mission.canAutoPilot());
        debugKill("Red 3");
        wait(0.1f);
        Assert.True(mission.canAutoPilot());
        // NextNav moves to a nav that isn't complete, so autopilot is unavailable again.
        tap("NextNav");
        Assert.False(mission.canAutoPilot());

        // A navpoint added with no waves does not count as complete.
        NavpointScript nowaves = new GameObject("Nav 3").AddComponent<NavpointScript>();
        wait(0.1f);
        Assert.False(nowaves.isComplete());
    }

    [Fact]
    public void boltsDamageCapshipComponentsAndHitItsBodyShield()
    {
        clearNav1AndAutopilot();
        // The pilotless ship is the capship; two NextTargetComponent taps select its hangar bay as
        // the subsystem.
        ShipScript capship = ship("");
        targetShip("Fralthi");
        tap("NextTargetComponent");
        tap("NextTargetComponent");
        GameObject hangerbay = capship.components[2];
        Vector3 right = capship.transform.right;
        // A 30-damage bolt fired along the ship's right axis from 10 units out strikes the hangar
        // bay. One hit leaves it standing in its first colour; a second destroys it, shows its
        // destroyed model and recolours the subsystem name.
        fireBolt(hangerbay.transform.position - right * 10, right);
        wait(0.2f);
        Assert.EndsWith("Sub: <color=#DBE60F>Component_hangerbay </color>", text("targettext"));
        fireBolt(hangerbay.transform.position - right * 10, right);
        wait(0.2f);
        Assert.False(hangerbay.activeSelf);
        Assert.True(named("hangerbay destroyed").activeSelf);
        Assert.EndsWith("Sub: <color=#E30029>Component_hangerbay </color>", text("targettext"));

        // A bolt dropped on the hull from above hits the body shield: one shield effect spawns,
        // and the front and rear shields stay full.
        fireBolt(capship.transform.Find("hull").position + Vector3.up * 15, -Vector3.up);
        wait(0.2f);
        Assert.Equal(1, count("CapshipShieldEffect(Clone)"));
        Assert.Equal(1, capship.getShipHealthPercentages().shieldfront);
        Assert.Equal(1, capship.getShipHealthPercentages().shieldrear);
    }

    // A laser bolt of the player's that hits for 30.
    static void fireBolt(Vector3 from, Vector3 direction)
    {
        GameObject bolt = Object.Instantiate(player.transform.Find("LaserBolt mount").GetComponent<MountScript>().weapon);
        // Marked as the player's, so the hit is credited to the player.
        bolt.GetComponent<WeaponScript>().setFiredBy(player.gameObject);
        bolt.GetComponent<WeaponScript>().damage = 30;
        bolt.transform.position = from;
        // Using Vector3.forward as the up vector keeps the rotation defined for the straight-down
        // shot, where Vector3.up would be parallel to the direction.
        bolt.transform.rotation = Quaternion.LookRotation(direction, Vector3.forward);
    }

    [Fact]
    public void nextTargetComponentOnAFighterShowsNoSubsystem()
    {
        // On a fighter the component cycle has nothing to select, so no Sub: line appears.
        targetShip("Red 1");
        tap("NextTargetComponent");
        Assert.DoesNotContain("Sub:", text("targettext"));
    }
}
