/*
 * Loads Level1 and checks its moving props over simulated time. It covers radar and cog rotation,
 * lights that switch in turn, and the bridge animation. It also checks the falling bridge, gear,
 * rotating group and lift, each started by a hit or trigger entry from a wheel or another object.
 */
using UnityEngine;
using Xunit;

public class PropTests : GameTest
{
    [Fact]
    public void RadarGearLightsAndBridgeMove()
    {
        // After one second the radar is at 90 degrees and the cog at 340. The bridge has not moved
        // because its animation has not been started.
        Run("load Level1", "wait 1");
        Assert.Equal(90, Find("Radar").transform.eulerAngles.y, 1);
        Assert.Equal(340, Find("Cog").transform.localEulerAngles.z, 1);
        Assert.Equal(0, Find("BridgeLeft").transform.localEulerAngles.z, 1);
        // The lights swap between 5.06 and 5.16 seconds.
        Run("wait 4.06");
        Assert.True(Get<Light>("LightEven").enabled);
        Assert.False(Get<Light>("LightOdd").enabled);
        Run("wait 0.1");
        Assert.False(Get<Light>("LightEven").enabled);
        Assert.True(Get<Light>("LightOdd").enabled);
        // Setting the static flag starts the bridge. One second later the two halves are tilted 10
        // degrees in opposite directions, shown as 10 and 350.
        BridgeAnimation.is_animating = true;
        Run("wait 1");
        Assert.Equal(10, Find("BridgeLeft").transform.localEulerAngles.z, 1);
        Assert.Equal(350, Find("BridgeRight").transform.localEulerAngles.z, 1);
    }

    [Fact]
    public void BridgeFallsGearTurnsGroupRotatesAndLiftMovesOnceTouched()
    {
        // The deck loses all constraints and drops below -1 within a second.
        Run("load Level1", "wait 0.1", "hit Fallbridge Fallobj", "wait 1");
        Assert.Equal(RigidbodyConstraints.None, Get<Rigidbody>("BridgeDeck").constraints);
        Assert.True(Find("BridgeDeck").transform.position.y < -1);

        Run("hit Gear \"front wheel\"", "wait 2.1");
        Assert.Equal(90, Find("Fallobj").transform.eulerAngles.z, 1);
        Assert.Equal(270, Find("Gear").transform.eulerAngles.y, 1);

        // A front wheel entering Rotater frees its base and disables the group collider. Flashend
        // entering finishes the turn and unparents circleround.
        Run("enter Rotater \"front wheel\"");
        Assert.False(Get<Rigidbody>("RotaterBase").isKinematic || Get<BoxCollider>("ColliderGroup").enabled);
        Run("wait 2", "enter Rotater Flashend", "wait 1");
        Assert.Equal(90, Find("Group1").transform.eulerAngles.y, 1);
        Assert.False(Find("Group2").activeSelf || Get<BoxCollider>("Rotater").enabled);
        Assert.Null(Find("circleround").transform.parent);
        Assert.Equal(330, Find("circleround").transform.localEulerAngles.x, 1);

        // The lift stays at 0 until a rear wheel enters its trigger.
        Assert.Equal(0, Find("Liftbase").transform.localPosition.y);
        Run("enter LiftTrigger \"rear wheel\"", "wait 0.5");
        Assert.True(Find("Liftbase").transform.localPosition.y > 2);
    }
}
