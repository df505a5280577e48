/*
 * Each of the sixteen onClickN handlers forwards the zero-based level index N-1 to
 * SceneEngine_LevelSelection. Start unlocks the buttons up to the milestone stored in PlayerPrefs
 * and locks the rest by disabling each UIButton and swapping its sprite. For example, a milestone
 * of 3 enables buttons 0 to 3 and disables 4 onward.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSelListItem : MonoBehaviour {
    public List<UIButton> Buttons;

    public void onClick1()
    {
        SceneEngine_LevelSelection.getInstance().onLevelStartClick(0);
    }

    public void onClick2()
    {
        SceneEngine_LevelSelection.getInstance().onLevelStartClick(1);
    }

    public void onClick3()
    {
        SceneEngine_LevelSelection.getInstance().onLevelStartClick(2);
    }

    public void onClick4()
    {
        SceneEngine_LevelSelection.getInstance().onLevelStartClick(3);
    }

    public void onClick5()
    {
        SceneEngine_LevelSelection.getInstance().onLevelStartClick(4);
    }

    public void onClick6()
    {
        SceneEngine_LevelSelection.getInstance().onLevelStartClick(5);
    }

    public void onClick7()
    {
        SceneEngine_LevelSelection.getInstance().onLevelStartClick(6);
    }

    public void onClick8()
    {
        SceneEngine_LevelSelection.getInstance().onLevelStartClick(7);
    }

    public void onClick9()
    {
        SceneEngine_LevelSelection.getInstance().onLevelStartClick(8);
    }

    public void onClick10()
    {
        SceneEngine_LevelSelection.getInstance().onLevelStartClick(9);
    }

    public void onClick11()
    {
        SceneEngine_LevelSelection.getInstance().onLevelStartClick(10);
    }

    public void onClick12()
    {
        SceneEngine_LevelSelection.getInstance().onLevelStartClick(11);
    }

    public void onClick13()
    {
        SceneEngine_LevelSelection.getInstance().onLevelStartClick(12);
    }

    public void onClick14()
    {
        SceneEngine_LevelSelection.getInstance().onLevelStartClick(13);
    }

    public void onClick15()
    {
        SceneEngine_LevelSelection.getInstance().onLevelStartClick(14);
    }

    public void onClick16()
    {
        SceneEngine_LevelSelection.getInstance().onLevelStartClick(15);
    }

    void Start()
    {
        // The default of 0 means the first button is unlocked even on a fresh install. The
        // milestone must be below Buttons.Count, or the first loop indexes past the list.
        int milestone = PlayerPrefs.GetInt("milestone", 0);
        for (int i = 0; i <= milestone; ++i)
        {
            Buttons[i].enabled = true;
            // Every button needs a UISprite on its own GameObject. The _1 sprite marks an open
            // stage and the _0 sprite marks a locked one.
            Buttons[i].gameObject.GetComponent<UISprite>().spriteName = "UI_SelectStage_Button_1";
        }
        
        // Starts right after the last unlocked index, so no button is handled by both loops.
        for (int i = (milestone + 1); i < Buttons.Count; ++i)
        {
            Buttons[i].enabled = false;
            Buttons[i].gameObject.GetComponent<UISprite>().spriteName = "UI_SelectStage_Button_0";
        }
    }
}
