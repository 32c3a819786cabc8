/*
 * Checks the AI cat controllers by spawning a cat at a chosen spot, attaching a controller,
 * stepping frames through Game and asserting the position, state or heading the controller
 * reaches. Private headings and the wander step are read and set through reflection, so the field
 * and method names used here must match the controllers.
 */
using UnityEngine;
using Xunit;

public class AITests
{
    static AIController SpawnAICat(float x, float y, float exp = 0)
    {
        return Game.SpawnCat(x, y, exp).gameObject.AddComponent<AIController>();
    }

    [Fact]
    public void CatPastAnEdgeTurnsBackInside()
    {
        Game.StartMatch();
        var ai = SpawnAICat(45, 0);
        // Points the cat outward from x = 45, so the check below shows it came back to an x
        // between 30 and 41 within 90 frames rather than running on.
        Game.Field(ai, "newDirection").SetValue(ai, new Vector2(1, 0));

        Game.Frames(90);
        Assert.InRange(ai.transform.position.x, 30, 41);
    }

    [Fact]
    public void WanderingTurnsTheHeadingByAtMost45Degrees()
    {
        Game.StartMatch();
        var ai = SpawnAICat(0, 0);
        var heading = new Vector2(-0.6f, -0.8f);
        var getNewPosition = typeof(AIController).GetMethod("getNewPosition", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        // The new heading can differ between calls, so the step runs 20 times from the same
        // heading, which is set again before each call.
        for (int i = 0; i < 20; i++)
        {
            Game.Field(ai, "direction").SetValue(ai, heading);
            getNewPosition.Invoke(ai, new object[] { false });
            Assert.InRange(Vector2.Angle(heading, (Vector2)Game.Field(ai, "newDirection").GetValue(ai)), 0, 45);
        }
    }

    [Theory]
    [InlineData(3, 30, AIState.Idle)]
    [InlineData(3, 3, AIState.Farming)]
    public void FarmIsNearWhenBothAxesAreWithin8(float x, float y, AIState state)
    {
        Game.StartMatch();
        // The player's cat, 28 away, is the nearest cat.
        var ai = SpawnAICat(-20, -20);
        // An offset of (3, 3) puts the farm 3 away on each axis, so the cat farms it. An offset of
        // (3, 30) leaves a y gap of 30, so the cat stays idle.
        Game.SpawnFarm(-20 + x, -20 + y);

        Game.Frames(70);
        Assert.Equal(state, ai.AIState);
    }

    [Fact]
    public void TargettingCatPunchesASmallerCatNextToIt()
    {
        // The player's cat, 85 away, stays out of the AI cat's reach in the 5 s it may wander after the punch.
        Game.StartMatch().transform.position = new Vector3(40, 40, 0);
        var ai = SpawnAICat(-20, -20, exp: 150);
        var smaller = Game.SpawnCat(-18, -20);
        ai.AIState = AIState.Targetting;
        // Setting the target directly skips the search. The target starts 2 away with no EXP, and
        // the punch adds 50 to the attacker's 150.
        ai.nearestCat = smaller;

        Game.Frames(300);
        Assert.Equal(CatState.Dead, smaller.CatState);
        Assert.Equal(150 + 50, ai.OwnerCat.EXP);
    }

    [Theory]
    [InlineData(AIState.Farming)]
    [InlineData(AIState.Targetting)]
    public void AIController1WithNoFarmAndNoLiveCatWanders(AIState state)
    {
        // With the player dead and no farms spawned, the forced state has nothing to act on.
        Game.StartMatch().CatState = CatState.Dead;
        var ai = Game.SpawnCat(0, 0).gameObject.AddComponent<AIController1>();
        ai.AIState = state;

        Game.Frames(30);
        Assert.Equal(AIState.Idle, ai.AIState);
        // After 1 s the state coroutine looks for a farm and finds none.
        Game.Frames(90);
        Assert.True(ai.transform.position != Vector3.zero);
    }

    [Fact]
    public void IdleAIControllerOldWithNoHeadingChoosesOne()
    {
        Game.StartMatch();
        var ai = Game.SpawnCat(0, 0).gameObject.AddComponent<AIController_OLD>();

        Game.Frames(30);
        Assert.True((Vector2)Game.Field(ai, "newDirection").GetValue(ai) != Vector2.zero);
    }
}
