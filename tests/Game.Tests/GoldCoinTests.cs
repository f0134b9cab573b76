/*
 * Tests that a GoldCoin, built bare with a sphere collider and rigidbody, waits as a trigger until
 * given a launch velocity, then flies under gravity, turns solid after a time in flight, and
 * freezes only on its fourth touch of the green.
 */
using UnityEngine;
using Xunit;

// GoldCoin, a course object run by the StateMachine that GameManager, Ball and the camera share in the in-game round, under the engine loop.
public class GoldCoinTests
{
    [Fact]
    public void GoldCoinWaitsForALaunchThenFliesAndSettlesOnTheGreen()
    {
        Engine.Reset();
        var go = new GameObject("GoldCoin");
        go.AddComponent<SphereCollider>();
        Rigidbody body = go.AddComponent<Rigidbody>();
        GoldCoin coin = go.AddComponent<GoldCoin>();
        Engine.RunFrames(5);
        Assert.Equal(eGoldCoinState.ReadyToShot, coin.GetState());
        Assert.True(go.collider.isTrigger);

        // The next step reads this value to leave ReadyToShot, and the body starts with its y
        // speed of 6.
        coin.m_InitVelocity = new Vector3(0f, 6f, 2f);
        Engine.Step();
        Assert.Equal(eGoldCoinState.Fly, coin.GetState());
        Assert.Equal(6f, body.velocity.y);
        Engine.RunFrames(5);
        Assert.True(body.velocity.y < 6f);   // pulled down each frame
        Assert.True(go.collider.isTrigger);
        // Fifteen frames after launch, the coin has been in Fly for more than 0.35 s and is no
        // longer a trigger, so it can land.
        Engine.RunFrames(10);
        Assert.True(coin.GetElapsedTimeInState() > 0.35f);
        Assert.False(go.collider.isTrigger);

        var green = new GameObject("green") { tag = "Green" }.AddComponent<BoxCollider>();
        // Three green touches leave the body free; only the fourth freezes it.
        for (int i = 0; i < 3; i++) go.SendMessage("OnCollisionEnter", new Collision { collider = green });
        Assert.Equal(RigidbodyConstraints.None, body.constraints);
        go.SendMessage("OnCollisionEnter", new Collision { collider = green });
        Assert.Equal(RigidbodyConstraints.FreezeAll, body.constraints);
    }
}
