/*
 * Turns clicks on the six upper ability buttons into movement and transport commands on the
 * mainCamera component, and can play a simulated press on a button: its animator goes to Pressed,
 * then back to Normal after Config.BUTTON_PREESED_TIME seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AbilityUI : MonoBehaviour
{
    public List<Button> upperButton;
    public List<Animator> upperButtonAnimator;
    private mainCamera camera;
    private ColorBlock normalUpperButtonColorBlock;
    private ColorBlock pressedUpperButtonColorBlock;
    float buttonPressedTime = Config.BUTTON_PREESED_TIME;

    void Start()
    {
        camera = GameObject.Find("mainCamera").GetComponent<mainCamera>();
        //normal时的颜色参数
        if (upperButton != null && upperButton.Count > 0)
        {
            normalUpperButtonColorBlock = upperButton[0].colors;
            // The pressed block copies the first button's colours with normal and highlighted set
            // to its pressed colour.
            pressedUpperButtonColorBlock = upperButton[0].colors;
            pressedUpperButtonColorBlock.normalColor = upperButton[0].colors.pressedColor;
            pressedUpperButtonColorBlock.highlightedColor = upperButton[0].colors.pressedColor;
        }

        // Animators are appended in button order, so the list must start empty for the index - 1
        // lookups to match button numbers.
        for (int i = 0; i < upperButton.Count; i++)
        {
            upperButtonAnimator.Add(upperButton[i].GetComponent<Animator>());
        }
    }

    void Update()
    {
    }




    /// <summary>
    /// index is 1-based like the ClickUpperButton numbers, so index 1 animates upperButton[0]. Only
    /// the animation plays; no command is sent.
    /// </summary>
    public void AutoClickUpperButton(int index)
    {
        displayButtonPressed(index);
        StartCoroutine(PlayEffect(index));
    }

    private IEnumerator PlayEffect(int index)
    {
        // WaitForSeconds uses scaled time, so the pressed look lasts longer under a slowed time
        // scale and does not end while the time scale is zero.
        yield return new WaitForSeconds(buttonPressedTime);
        recoverButtonColor(index);
    }

    //按钮模拟被按下的动画效果。index代表第几个动画
    private void displayButtonPressed(int index)
    {
        //     设置动画状态为“Pressed”，否则正常就可以
        upperButtonAnimator[index - 1].SetTrigger("Pressed");
        //     将动画直接播放跳转到指定的动画状态“Pressed”，否则正常就可以
        upperButtonAnimator[index - 1].Play("Pressed");
    }

    //按钮模拟恢复弹起的动画效果。index代表第几个动画
    private void recoverButtonColor(int index)
    {
        //     设置动画状态为“Normal”，否则正常就可以
        upperButtonAnimator[index - 1].SetTrigger("Normal");
        //     将动画直接播放跳转到指定的动画状态“Normal”，否则正常就可以
        upperButtonAnimator[index - 1].Play("Normal");
    }

    #region 上面按钮1~6
    public void ClickUpperButton(int num)
    {
        // Numbers outside 1 to 6 are ignored; 2 issues a reverse move.
        switch (num)
        {
            case 1: ClickAttackMoveButton(); break;
            case 2: ClickBackMoveButton(); break;
            case 3: ClickSelectCombatUnitsButton(); break;
            case 4: ClickGetInButton(); break;
            case 5: ClickGetOutButton(); break;
            case 6: ClickStopMoveButton(); break;
        }
    }

    public void ClickAttackMoveButton()
    {
        camera.clickAttackMoveButton();
    }

    public void ClickStopMoveButton()
    {
        camera.clickStopMoveButton();
    }

 
    public void ClickBackMoveButton()
    {
        camera.clickReverseMoveButton();
    }

 
    public void ClickSelectCombatUnitsButton()
    {
        camera.clickSelectCombatUnitsButton();
    }





    public void ClickGetInButton()
    {
        camera.clickGetInButton();
    }

    public void ClickGetOutButton()
    {
        camera.clickGetOutButton();
    }

    #endregion
}
