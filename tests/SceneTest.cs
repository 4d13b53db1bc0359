// Builds a scene with the example's own builders and drives it as a player does: the handlers that press and
// release call, button clicks and game time passing. A script's exception in any frame fails the test.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test shares EngineHost's static state and Unity's random state, so parallel runs are off.
/// The constructor resets all of it before the scene starts.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest(string scene)
    {
        Scenes.register();
        Time.timeScale = 1;
        // Seed 3 fixes the draws that the decoy test relies on.
        UnityEngine.Random.InitState(3);
        // Cleared so Dispose sees only this test's exceptions.
        EngineHost.exceptions.Clear();
        EngineHost.quitrequested = false;
        Player.start(scene);
    }

    public void Dispose()
    {
        // This runs after the test body, so an exception from any frame fails the test even when
        // its asserts passed.
        Assert.Empty(EngineHost.exceptions);
    }

    /// <summary>
    /// Player returns an empty string on success, or else the reason, which the assert then shows.
    /// </summary>
    protected static void press(string action, object value = null) => Assert.Equal("", Player.press(action, value ?? 1f));
    protected static void release(string action) => Assert.Equal("", Player.release(action));

    /// <summary>
    /// Press and release happen with no game time passing between them.
    /// </summary>
    protected static void tap(string action)
    {
        press(action);
        release(action);
    }

    protected static void click(string objectname, string method) => Assert.Equal("", Player.click(objectname, method));
    protected static void wait(float seconds) => EngineHost.runSeconds(seconds);

    /// <summary>
    /// First throws when no object has the name, so the test fails at the lookup.
    /// </summary>
    protected static GameObject named(string name) => EngineHost.sceneObjects().First(o => o.name == name);
    protected static int count(string name) => EngineHost.sceneObjects().Count(o => o.name == name);
    protected static string text(string name) => named(name).GetComponent<TextMeshProUGUI>().text;

    protected static ShipScript ship(string pilot) =>
        EngineHost.sceneObjects().Select(o => o.GetComponent<ShipScript>()).First(s => s != null && s.pilot == pilot);

    protected static ShipScript player => ship("Maniac");

    // An enemy brought to a stop in front of the player, where the player's guns reach it.
    protected static ShipScript enemyAhead(float distance)
    {
        ShipScript enemy = ship("Red 1");
        enemy.ai_enabled = false;
        enemy.setAfterBurner(false);
        // Throttle goes to -1 with no steering or roll, and the ship gets a second to slow before
        // it is placed and its velocity zeroed.
        enemy.onThrottleEvent(-1);
        enemy.onSteerEvent(Vector2.zero);
        enemy.onRollEvent(0);
        wait(1);
        enemy.transform.position = new Vector3(0, 0, distance);
        enemy.GetComponent<Rigidbody>().velocity = Vector3.zero;
        return enemy;
    }

    protected static void targetShip(string name)
    {
        // At most 10 taps. A name not reached by then fails the assert below.
        for (int i = 0; i < 10 && (player.getTarget() == null || player.getTarget().GetComponent<ShipScript>().getPilotOrShipName() != name); i++)
        {
            tap("NextTarget");
        }
        Assert.Equal(name, player.getTarget().GetComponent<ShipScript>().getPilotOrShipName());
    }

    protected static void debugKill(string name)
    {
        targetShip(name);
        tap("DebugKill");
    }

    // Kills the enemies of nav 1's two waves, then flies the autopilot to nav 2.
    protected static void clearNav1AndAutopilot()
    {
        debugKill("Red 1");
        debugKill("Red 2");
        debugKill("Red 3");
        Player.press("Autopilot", 1f);
        // 5.1 s covers the autopilot flight to nav 2.
        wait(5.1f);
    }

    protected static MissionScript mission => GameObject.FindGameObjectWithTag("Mission").GetComponent<MissionScript>();
}
