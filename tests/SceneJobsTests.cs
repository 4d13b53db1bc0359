// One short test for each job of the other scenes (shared/JOBS.md, 15 to 17).
using UnityEngine;
using Xunit;

/// <summary>
/// Each class loads one non-mission scene through SceneTest and checks its job. These are the ship
/// viewer's cycling and the simulator's start button, the takeoff cutscene's ship switcher and the
/// timeline end that loads the mission, the landing cutscene's switcher, and the test scene's
/// firing, flight controls and following camera.
/// </summary>
public class GameFlowSceneTests : SceneTest
{
    public GameFlowSceneTests() : base("GameFlowScene")
    {
    }

    [Fact]
    public void theShipViewerCyclesShipsAndTheSimulatorStartsTheMission()
    {
        // The panel's sound source is taken first so the click can be shown to play it.
        AudioSource sound = named("ShipViewerPanel").GetComponent<AudioSource>();
        Assert.Equal("Arrow", text("shipnametext"));
        click("ShipViewerPanel", "onNextButtonClick");
        Assert.Equal("Hellcat", text("shipnametext"));
        Assert.Equal("A medium fighter.\nTough and well armed.", text("shipdescriptiontext"));
        Assert.True(named("Hellcat").activeSelf);
        Assert.False(named("Arrow").activeSelf);
        Assert.True(sound.isPlaying);
        // Next from Hellcat wraps to Arrow, so the viewer cycles between two ships, and Previous
        // steps back.
        click("ShipViewerPanel", "onNextButtonClick");
        Assert.Equal("Arrow", text("shipnametext"));
        click("ShipViewerPanel", "onPreviousButtonClick");
        Assert.Equal("Hellcat", text("shipnametext"));
        click("ShipViewerPanel", "onReturnButtonClick");
        Assert.False(named("ShipViewerPanel").activeSelf);

        click("Simulator", "onStartButtonClick");
        Assert.Equal("MissionDemo1", EngineHost.scenename);
    }
}

public class TakeoffCutsceneTests : SceneTest
{
    public TakeoffCutsceneTests() : base("TakeoffCutscene")
    {
    }

    [Fact]
    public void theSwitcherShowsTheNamedShipAndTheTimelineEndLoadsTheMission()
    {
        Assert.True(named("Arrow").activeSelf);
        Assert.False(named("Hellcat").activeSelf);
        // The mission loads between 3.5 s and 4.1 s, when the timeline ends.
        wait(3.5f);
        Assert.Equal("TakeoffCutscene", EngineHost.scenename);
        wait(0.6f);
        Assert.Equal("MissionDemo1", EngineHost.scenename);
    }
}

public class LandingCutsceneTests : SceneTest
{
    public LandingCutsceneTests() : base("LandingCutscene")
    {
    }

    [Fact]
    public void theSwitcherShowsOnlyTheNamedShip()
    {
        Assert.True(named("Arrow").activeSelf);
        Assert.False(named("Hellcat").activeSelf);
    }
}

public class TestSceneTests : SceneTest
{
    public TestSceneTests() : base("TestScene")
    {
    }

    [Fact]
    public void fireSpawnsAWeaponAtEachMountTheShipFliesAndTheCameraFollows()
    {
        Transform ship = named("TestShip").transform;
        Quaternion spin = named("Spinner").transform.rotation;
        press("Fire");
        Assert.Equal(2, count("LaserBolt(Clone)"));
        // press without release keeps throttle, steer and roll held through the second of flight.
        press("Throttle", 1f);
        press("Steer", new Vector2(1, 0));
        press("Roll", 1f);
        wait(1);
        Assert.True(ship.position.magnitude > 5);
        Assert.True(ship.forward.x > 0.1f);
        Assert.True(Mathf.Abs(ship.up.x) > 0.1f);
        Transform camera = named("TestCamera").transform;
        // The camera sits exactly 20 behind and 10 above the ship along the ship's own axes.
        Assert.True(camera.position == ship.position - ship.forward * 20 + ship.up * 10);
        Assert.False(spin.Equals(named("Spinner").transform.rotation));
    }
}
