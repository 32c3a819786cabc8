/*
 * Checks that pausing freezes movement and skill cool time until resume. Also checks that ShowAd
 * shows a toast while ads are uninitialised and runs the result callback once AdsMgr.Init has been
 * called.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class PauseAndAdsTests
{
    [Fact]
    public void PauseStopsTheMatchUntilItsButtonResumes()
    {
        var player = Game.StartMatch();
        Game.Joystick.onMove.Invoke(new Vector2(1, 0));
        Game.Click("FightPanel/SkillBtn");

        Game.Click("FightPanel/Pause");
        Assert.NotNull(GameObject.Find("PausePanel"));
        // While paused, 60 frames leave the position and cool time unchanged. After resume, the
        // same 60 frames give x = 10 and a cool time of 1, as in an unpaused match.
        Game.Frames(60);
        Assert.True(player.transform.position == Vector3.zero);
        Assert.Equal(0, player.CurrentCoolTime);

        Game.Click("PausePanel/ResumeBtn");
        Assert.Null(GameObject.Find("PausePanel"));
        Game.Frames(60);
        Assert.Equal(10, player.transform.position.x, 2);
        Assert.Equal(1, player.CurrentCoolTime, 2);
    }

    [Fact]
    public void ShowAdToastsWhenNoAdIsReadyAndShowsTheRewardedAdOnceInitialised()
    {
        Game.Reset();
        ShowResult? result = null;
        var showOptions = new ShowOptions { resultCallback = shown => result = shown };

        AdsMgr.Instance.ShowAd(showOptions);
        Assert.Equal(ConfigManager.Instance.GetText(15), Game.Text("ToastUI/Text"));
        Assert.Null(result);
        Game.Frames(130);
        Assert.Null(GameObject.Find("ToastUI"));

        // Reset clears the ads' initialised flag, so only after Init does ShowAd report Skipped
        // through the callback without a toast.
        AdsMgr.Instance.Init();
        AdsMgr.Instance.ShowAd(showOptions);
        Assert.Equal(ShowResult.Skipped, result);
        Assert.Null(GameObject.Find("ToastUI"));
    }
}
