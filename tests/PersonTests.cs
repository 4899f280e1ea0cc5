/*
 * Checks that the example scene's person waits a fixed time, then alternates between heights one
 * and zero each Speed seconds.
 */
using UnityEngine;
using Xunit;

public class PersonTests
{
    [Fact]
    public void PersonWaitsThenBobsUpAndDownForEver()
    {
        var s = new ExampleScene();
        // Equal bounds pin the random wait to 0.5 seconds.
        s.Person.RandomStart = s.Person.RandomEnd = 0.5f;
        ExampleScene.Play(1.25f);
        Assert.Equal(0.5f, s.Person.WaitTime);
        Assert.Equal(0, s.Person.transform.position.y);
        foreach (var y in new float[] { 1, 0, 1, 0 })
        {
            ExampleScene.Play(Time.time + s.Person.Speed);
            Assert.Equal(y, s.Person.transform.position.y, 0.0001f);
        }
    }
}
