/*
 * Runs the in-fight HUD for whichever cat is passed to OnShow. It routes the joystick and the
 * attack and skill buttons to that cat, shows its skill cooldown as an image fill, and shows its
 * experience as a level label and a progress bar. RefreshScore fills the ranked score list. Awake
 * must run before OnShow, because Register and UnRegister use the controls that Awake looks up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIFightPanel : UI
{

    IControllerable controllerables;
    Cat currentCat;
    PlayerController PlayerController;
    ETCJoystick ETCJoystick;
    
    Button AttackBtn;
    Button SkillBtn;
    Button pauseBtn;

    Slider Slider;
    Text ExpTxt;
    public ScoreItem[] scoreItems;

    Image skillCoolImage;
    public PlayerScoreItem PlayerScoreItem;
    protected override void Awake()
    {
        ETCJoystick = transform.Find("Joystick").GetComponent<ETCJoystick>();
        AttackBtn = transform.Find("AttackBtn").GetComponent<Button>();
        SkillBtn = transform.Find("SkillBtn").GetComponent<Button>();
        pauseBtn = transform.Find("Pause").GetComponent<Button>();

        Slider = transform.Find("Level").GetComponent<Slider>();
        ExpTxt = transform.Find("Level/Text").GetComponent<Text>();
        skillCoolImage = transform.Find("SkillBtn/Filled").GetComponent<Image>();

        pauseBtn.onClick.AddListener(onPauseBtn);
    }

    private void onPauseBtn()
    {
        UIMgr.Instance.Show("PausePanel");
    }

    protected override void Start()
    {
    }

    protected override void Update()
    {
        if (currentCat != null)
        {
            if (currentCat.CurrentCoolTime < currentCat.SkillCoolTime)
            {
                // The fill empties as cooldown time counts up. For example, with CurrentCoolTime 2
                // and SkillCoolTime 5 the fill is 1 - 0.4 = 0.6. This runs every frame and
                // overwrites any fill set by onSkillCoolTimeChanged.
                skillCoolImage.fillAmount = 1 - currentCat.CurrentCoolTime / currentCat.SkillCoolTime;
            }
            else
            {
                skillCoolImage.fillAmount = 0;
            }
        }
    }

    public override void OnShow(object args)
    {
        // A null or non-Cat argument leaves the existing bindings untouched.
        var cat = args as Cat;
        if (cat == null)
        {
            return;
        }

        // Unbinding the previous cat first keeps joystick and button input from reaching it after
        // the switch.
        if (currentCat != null  && PlayerController !=null)
        {
            UnRegister();
        }

        currentCat = cat;
        PlayerController = currentCat.GetComponent<PlayerController>();

        Register();
    }

    /// <summary>
    /// Removal only matches the delegates Register added, so this must run while currentCat and
    /// PlayerController still refer to the cat that was registered.
    /// </summary>
    public void UnRegister()
    {
        ETCJoystick.onMove.RemoveListener(PlayerController.onMove);
        ETCJoystick.onMoveStart.RemoveListener(PlayerController.onMoveStart);
        ETCJoystick.onMoveEnd.RemoveListener(PlayerController.onMoveEnd);

        AttackBtn.onClick.RemoveListener(currentCat.Attack);
        SkillBtn.onClick.RemoveListener(currentCat.ReleaseSkill);
        currentCat.OnExpChanged -= OnCatExpChanged;
        currentCat.OnSkillCoolTimeChanged -= onSkillCoolTimeChanged;
    }

    public void Register()
    {
        ETCJoystick.onMove.AddListener(PlayerController.onMove);
        ETCJoystick.onMoveStart.AddListener(PlayerController.onMoveStart);
        ETCJoystick.onMoveEnd.AddListener(PlayerController.onMoveEnd);

        AttackBtn.onClick.AddListener(currentCat.Attack);
        SkillBtn.onClick.AddListener(currentCat.ReleaseSkill);
        currentCat.OnExpChanged += OnCatExpChanged;
        currentCat.OnSkillCoolTimeChanged += onSkillCoolTimeChanged;
    }

    public override void OnHide()
    {
    }


    private void onSkillCoolTimeChanged(float remainingCoolTime, float skillCoolTime)
    {
        if (remainingCoolTime <= 0)
        {
            skillCoolImage.fillAmount = 0;
            return;
        }

        // Remaining time over total time, so 3 of 5 seconds left gives a fill of 0.6.
        skillCoolImage.fillAmount = remainingCoolTime / skillCoolTime;
    }

    void OnCatExpChanged(float exp)
    {
        // The cast happens before the division, so every 100 exp is one level. For example, exp
        // 250 gives level 250 / 100 + 1 = 3 and a bar value of 50 / 100 = 0.5.
        ExpTxt.text = ConfigManager.Instance.GetText(3) + " " + ((int) exp / 100 + 1);
        Slider.value = exp % 100 / 100;
    }
    
    

    public void RefreshScore(List<Cat> cats, PlayerRanking playerRanking)
    {
        // When there are more cats than items, only the first scoreItems.Length cats are shown and
        // no item is hidden. An equal count takes the else branch and hides nothing.
        if (cats.Count > scoreItems.Length)
        {
            for (int i = 0; i < scoreItems.Length; i++)
            {
                scoreItems[i].gameObject.SetActive(true);
                scoreItems[i].Refresh(cats[i]);
            }
        }
        else
        {
            for (int i = 0; i < cats.Count; i++)
            {
                scoreItems[i].gameObject.SetActive(true);
                scoreItems[i].Refresh(cats[i]);
            }

            // Items beyond the cat count are hidden; with 3 cats and 5 items, items 3 and 4 go
            // inactive.
            for (int i = cats.Count; i < scoreItems.Length; i++)
            {
                scoreItems[i].gameObject.SetActive(false);
            }
        }
        
        PlayerScoreItem.Refresh(playerRanking);
        if (currentCat !=null)
        {
            // Redraws the level and bar from the current EXP so they match even if no OnExpChanged
            // event has fired.
            OnCatExpChanged(currentCat.EXP);
        }
    }
    
 
}
