/*
 * Runs stage 1 on top of GameManager: tapping objects opens upscreens, items are picked up and
 * spent, and clearcnt orders the ending. Cutting the tsuta with the scissors raises clearcnt to 1,
 * and the next back press moves to Screen_05. A later LocationEvent for screen 5 plays the "title"
 * music and a line, and the back press after that stops the music and starts StageClear. The
 * drawer needs InputAfter to run once before taps open and close it directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Manager01 : GameManager
{
    [Header("St01変数")]
    [SerializeField]
    St01Obj st01;

    [SerializeField]
    St01UpObj st01up;

    [SerializeField]
    St01ColObj st01col;

    [SerializeField]
    St01TweenObj st01tween;

    public InputSt01 input;

    /// <summary>
    /// Stage progress: 1 after the tsuta is cut, 2 on the move to Screen_05, 3 after arriving at
    /// screen 5, 4 when StageClear starts.
    /// </summary>
    int clearcnt;

    /// <summary>
    /// Set by IInputAfter; it switches OnDresserDrawer from showing the input upscreen to toggling
    /// the drawer.
    /// </summary>
    bool isinput;

    [Serializable]
    public class St01Obj
    {
        public GameObject tsuta1;
        public GameObject tsuta2;
    }

    [Serializable]
    public class St01UpObj
    {
        public GameObject itemscissors;
        public GameObject drawer;
        public GameObject keykira;
    }

    [Serializable]
    public class St01ColObj
    {
        public Collider tsuta;
    }

    [Serializable]
    public class St01TweenObj
    {
        public TweenAlpha tsuta1;
        public TweenAlpha tsuta2;
    }

    protected override IEnumerator Start()
    {
        // Waits for the base start-up coroutine to finish before touching ui or showing text.
        yield return StartCoroutine(base.Start());
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        yield return new WaitForSeconds(0.01f);
        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ01セリフ", 0);

    }
    protected override void StageUpdate()
    {
    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);
    }

    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);

        // Only the first arrival at screen 5 after clearcnt reached 2 counts; the increment stops
        // it from repeating.
        if (clearcnt==2 && screen_num == 5)
        {
            AudioController.PlayMusic("title");
            clearcnt++;
            ui.tool.top.obj.SetActive(false);
            UpscreenShow("Up_Text","upscreen", false);
            TextShow("ステージ01セリフ", 15);
        }
    }

    public override void TapBtnAction(string text_gimmic = "")
    {
        base.TapBtnAction(text_gimmic);
    }

    public override void BackBtnAction()
    {
        base.BackBtnAction();
        if (clearcnt == 1)
        {
            clearcnt++;
            UpscreenClose(true);
            LocationMove("Screen_05");
            
        }


        // A separate if, not an else: it reads clearcnt after the step above, and from 3 it stops
        // the music and starts StageClear.
        if (clearcnt == 3)
        {
            AudioController.StopMusic(1);
            clearcnt++;
            StartCoroutine(StageClear());
        }
    }

    public void OnUpBottleGreen()
    {
        UpscreenShow("Up_Scr01_GreenBottle", "upscreen", true);
        TextShow("ステージ01セリフ", 3);
    }

    public void OnDresserDrawer()
    {
        if(!isinput)
        {
            input.OnInit();
            UpscreenShow("Up_Scr02_DrawerBtn", "upscreen", true);
        }
        else
        {
            st01up.drawer.SetActive(!st01up.drawer.activeSelf);
            if(st01up.drawer.activeSelf)
            {
                AudioController.Play("door_open_01");
            }
            else
            {
                AudioController.Play("door_close_01");
            }
        }
    }

    public void InputAfter()
    {
        AudioController.Play("lock_open_01");
        // Paired with UpEventStop(false) at the end of IInputAfter, around its 1.3 seconds of
        // waits.
        UpEventStop(true);
        StartCoroutine(IInputAfter());
    }

    IEnumerator IInputAfter()
    {
        yield return new WaitForSeconds(0.8f);
        UpscreenBack();
        yield return new WaitForSeconds(0.5f);
        isinput = true;
        AudioController.Play("door_open_01");
        st01up.drawer.SetActive(true);
        UpEventStop(false);
    }

    public void OnItemScissors()
    {
        ItemGet("small_item_scissors", false, true);
        st01up.itemscissors.SetActive(false);
        UpscreenShow("small_item_scissors", "upscreen", false);
        TextShow("ステージ01セリフ", 11);
    }

    public void OnKaidan()
    {
        UpscreenShow("Up_Scr02_Stairs_Ivy", "upscreen", true);
        
    }

    public void OnUpTsuta()
    {
        // The scissors work only when item_state holds their _u entry; otherwise a line is shown
        // and nothing changes.
        if(item.item_state.Contains("small_item_scissors_u"))
        {
            AudioController.Play("scissors_cut");
            ItemUse("small_item_scissors");
            UpEventStop(true);
            // Disabling the tsuta collider first keeps further taps from reaching it during the
            // 1.2-second fade.
            st01col.tsuta.enabled = false;
            st01tween.tsuta1.PlayForward();
            st01tween.tsuta2.PlayForward();
            StartCoroutine(ITsutaAfter());
        }
        else
        {
            TextShow("ステージ01セリフ", 7);
        }
    }

    IEnumerator ITsutaAfter()
    {
        yield return new WaitForSeconds(1.2f);
        UpEventStop(false);
        st01.tsuta1.SetActive(false);
        st01.tsuta2.SetActive(true);
        // First step of clearcnt; the next back press acts on the value 1.
        clearcnt++;
        st01up.keykira.SetActive(true);
        TextShow("ステージ01セリフ", 13);
    }
}
