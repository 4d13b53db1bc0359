// Builds a scene with the example's own builders and drives it as a player does: the handlers that press and
// release call, button clicks and game time passing. A script's exception in any frame fails the test.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
    protected SceneTest(string scene)
    {
        Scenes.register();
        Time.timeScale = 1;
        UnityEngine.Random.InitState(3);
        EngineHost.exceptions.Clear();
        EngineHost.quitrequested = false;
        Player.start(scene);
    }

    public void Dispose()
    {
        Assert.Empty(EngineHost.exceptions);
    }

    protected static void press(string action, object value = null) => Assert.Equal("", Player.press(action, value ?? 1f));
    protected static void release(string action) => Assert.Equal("", Player.release(action));

    protected static void tap(string action)
    {
        press(action);
        release(action);
    }

    protected static void click(string objectname, string method) => Assert.Equal("", Player.click(objectname, method));
    protected static void wait(float seconds) => EngineHost.runSeconds(seconds);

    protected static GameObject named(string name) => EngineHost.sceneObjects().First(o => o.name == name);
    protected static int count(string name) => EngineHost.sceneObjects().Count(o => o.name == name);
    protected static string text(string name) => named(name).GetComponent<TextMeshProUGUI>().text;

    protected static ShipScript ship(string pilot) =>
        EngineHost.sceneObjects().Select(o => o.GetComponent<ShipScript>()).First(s => s != null && s.pilot == pilot);

    protected static ShipScript player => ship("Maniac");
}
