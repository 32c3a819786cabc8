/*
 * Drives whole matches through the UI: StartMatch presses Start, then the tests click buttons,
 * invoke joystick events, step frames and assert the state of the cats, farms and panel. Each test
 * begins with Game.StartMatch, which resets the shared scene, so the tests do not depend on their
 * order. The FightPanel controls act on whichever cat the panel was last shown with.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests
{
    [Fact]
    public void StartButtonHidesTheMenuAndShowsTheFightPanelBoundToThePlayer()
    {
        var player = Game.StartMatch(aiCats: 9, farms: 30);
        Game.Frames(1);

        Assert.Null(GameObject.Find("MainMenu"));
        Assert.NotNull(GameObject.Find("FightPanel"));
        // The player's cat is the last one in CatsMgr. It starts at the origin with an active
        // arrow at z = -2, and each of the 9 other cats carries an AIController with its arrow
        // hidden.
        Assert.True(player.transform.position == Vector3.zero);
        Assert.NotNull(player.GetComponent<PlayerController>());
        var arrow = player.transform.Find("Arrow");
        Assert.True(arrow.gameObject.activeSelf);
        Assert.True(arrow.localPosition == new Vector3(0, 0, -2));
        var aiCats = CatsMgr.Instance.Cats.Where(cat => cat != player).ToList();
        Assert.Equal(9, aiCats.Count);
        Assert.All(aiCats, cat => Assert.NotNull(cat.GetComponent<AIController>()));
        Assert.All(aiCats, cat => Assert.False(cat.transform.Find("Arrow").gameObject.activeSelf));
        Assert.Equal(30, FarmsMgr.Instance.Farms.Count);

        Game.Click("FightPanel/SkillBtn");
        Assert.Equal(CatState.Invisible, player.CatState);
    }

    [Fact]
    public void JoystickRunsThePlayerAndTurnsItToTheHeading()
    {
        var player = Game.StartMatch();

        Game.Joystick.onMoveStart.Invoke();
        // A heading of (1, 0) held for 60 frames moves the player 10 along x. The cat's right axis
        // then points down, a turn of -90 degrees from the heading.
        Game.Joystick.onMove.Invoke(new Vector2(1, 0));
        Game.Frames(60);
        Assert.Equal(10, player.transform.position.x, 2);
        Assert.Equal(0, player.transform.position.y, 2);
        Assert.True(player.transform.right == new Vector3(0, -1, 0));

        Game.Joystick.onMoveEnd.Invoke();
        Game.Frames(30);
        Assert.Equal(10, player.transform.position.x, 2);
    }

    [Fact]
    public void PunchKnocksOutCatsAndFarmsFarmsInReachAndShowsTheLevel()
    {
        var player = Game.StartMatch();
        player.EXP = 170;
        var near = Game.SpawnCat(3, 0);
        var outOfReach = Game.SpawnCat(6, 0);
        var invisible = Game.SpawnCat(0, 3);
        invisible.ReleaseSkill();
        var farm = Game.SpawnFarm(-3, 0);

        // The punch takes effect within the click itself. The cat 3 away is knocked out and
        // hidden, the cat 6 away and the invisible cat 3 away are untouched, and the farm 3 away
        // is farmed.
        Game.Click("FightPanel/AttackBtn");

        Assert.Equal(CatState.Dead, near.CatState);
        Assert.False(near.gameObject.activeSelf);
        Assert.Equal(CatState.Normal, outOfReach.CatState);
        Assert.Equal(CatState.Invisible, invisible.CatState);
        Assert.False(farm.gameObject.activeSelf);
        // 170 plus 50 for the cat and 30 for the farm gives 250, which the panel shows as Level 3
        // with the slider at half.
        Assert.Equal(170 + 50 + 30, player.EXP);
        Assert.Equal("Level 3", Game.Text("FightPanel/Level/Text"));
        Assert.Equal(0.5f, Game.Find<Slider>("FightPanel/Level").value, 3);
    }

    [Fact]
    public void SkillMakesThePlayerInvisibleAndFillShowsTheCooldown()
    {
        var player = Game.StartMatch();
        var fill = Game.Find<Image>("FightPanel/SkillBtn/Filled");

        Game.Click("FightPanel/SkillBtn");
        Game.Frames(60);
        Assert.Equal(CatState.Invisible, player.CatState);
        Assert.Equal(0.875f, fill.fillAmount, 2);

        // After 60 frames CurrentCoolTime is 1, the same value the pause test gets, so a second
        // press while the skill is active does not restart its timing.
        Game.Click("FightPanel/SkillBtn");
        Assert.Equal(1, player.CurrentCoolTime, 2);

        Game.Frames(150);
        Assert.Equal(CatState.Normal, player.CatState);
        Game.Frames(300);
        Assert.Equal(0, fill.fillAmount);
        Assert.True(player.CanSkill);
    }

    [Fact]
    public void LeaderboardShowsTheTopFiveAndThePlayersRankEverySecond()
    {
        var player = Game.StartMatch();
        player.EXP = 40;
        Game.SpawnCat(20, 20, exp: 90);
        // The 70 frames let the board refresh. With only two cats, just two rows exist and the
        // player ranks second.
        Game.Frames(70);
        Assert.Equal("Cat 90", Game.Text("FightPanel/Score1"));
        Assert.Equal("Player 40", Game.Text("FightPanel/Score2"));
        Assert.Null(GameObject.Find("FightPanel/Score3"));
        Assert.Equal("2. Player 40", Game.Text("FightPanel/PlayerScore"));

        foreach (var exp in new[] { 100, 80, 70, 60, 50 }) Game.SpawnCat(-20, -20, exp);
        Game.Frames(60);
        Assert.Equal(new[] { "Cat 100", "Cat 90", "Cat 80", "Cat 70", "Cat 60" }, Enumerable.Range(1, 5).Select(i => Game.Text("FightPanel/Score" + i)));
        // The five higher cats push the player out of the top five, to rank 7 of 7.
        Assert.Equal("7. Player 40", Game.Text("FightPanel/PlayerScore"));
    }

    [Fact]
    public void FightPanelShownWithAnotherCatDrivesThatCatOnly()
    {
        var player = Game.StartMatch();
        var other = Game.SpawnCat(20, 20);
        other.gameObject.AddComponent<PlayerController>();

        // Showing the panel with another cat rebinds the joystick and skill button to that cat. It
        // runs from y = 20 to 30 and turns invisible, while the player stays where it was.
        UIMgr.Instance.Show("FightPanel", other);
        Game.Joystick.onMove.Invoke(new Vector2(0, 1));
        Game.Click("FightPanel/SkillBtn");
        Game.Frames(60);

        Assert.Equal(30, other.transform.position.y, 2);
        Assert.Equal(CatState.Invisible, other.CatState);
        Assert.True(player.transform.position == Vector3.zero);
        Assert.Equal(CatState.Normal, player.CatState);
    }
}
