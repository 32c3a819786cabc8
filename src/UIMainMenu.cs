/*
 * Main menu screen whose start button hides the MainMenu panel and then asks GameManager to start
 * the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainMenu : UI
{
    Button startGameBt;

    protected override void Awake()
    {
        base.Awake();
        startGameBt = transform.Find("StartBtn").GetComponent<Button>();
        // The menu is hidden before StartGame runs.
        startGameBt.onClick.AddListener(() => { UIMgr.Instance.Hide("MainMenu"); 
            GameManager.Instance.StartGame();
        });
        
    }

    public override void OnHide(){}

    public override void OnShow(object args){}

}
