/*
 * Checks tip switching: a tip appears on the first step, again once SwitchingDuration elapses or
 * Set is called, and not again when the duration is zero.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TipsTests
{
    readonly ExampleScene s = new ExampleScene();

    /// <summary>
    /// A shown tip is Head followed by one Tips entry.
    /// </summary>
    void AssertATipIsShown() => Assert.Contains(s.Tips.text.text, s.Tips.Tips.Select(tip => s.Tips.Head + tip));

    [Fact]
    public void TipsShowAtStartEverySwitchingDurationAndOnSet()
    {
        s.Tips.SwitchingDuration = 1;
        Engine.Step(0.25f);
        AssertATipIsShown();
        s.Tips.text.text = "";
        ExampleScene.Play(0.75f);
        Assert.Equal("", s.Tips.text.text);
        // This step takes time from 0.75 to 1, one full SwitchingDuration.
        Engine.Step(0.25f);
        AssertATipIsShown();
        s.Tips.text.text = "";
        s.Tips.Set();
        AssertATipIsShown();
    }

    [Fact]
    public void ZeroSwitchingDurationNeverSwitches()
    {
        s.Tips.SwitchingDuration = 0;
        Engine.Step(0.25f);
        s.Tips.text.text = "";
        ExampleScene.Play(20);
        Assert.Equal("", s.Tips.text.text);
    }
}
