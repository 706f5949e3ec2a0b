using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
    [Fact]
    public void StartShowsHomeWithTheOtherScenesInputOff()
    {
        Play.Start();
        Assert.StartsWith("scene: Home", Play.Do("show"));
        foreach (var scene in Automata.I.scenes.Where(s => s != null && s.name != "Home"))
        {
            var camera = SuckLess.FindFirst<UICamera>(scene);
            Assert.True(!camera.gameObject.activeSelf || camera.eventReceiverMask == 0, scene.name);
        }
        Assert.Equal("no input: Normal", Play.Do("click Normal"));
    }
}
