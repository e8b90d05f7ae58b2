/*
 * Runs one stage on top of GameManager. Button handlers from the scene collect items, open
 * close-up screens and advance puzzle state, and BackBtnAction turns that state into follow-up
 * steps. The two print puzzles set isleftok and isrightok; once both are done HomeWorkAfter sets
 * workcnt to 1, and the next back press awards the panda. Fitting a battery into the panda lets
 * OnKaibutsu raise clearcnt, after which two more back presses play the chain fade and then start
 * StageClear. Item checks look in item.item_state for the item name with a "_u" suffix.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;

public class Manager04 : GameManager {

    //----------初期化開始----------

    [System.Serializable]
    public class St04Obj {
        public GameObject itemabcus;
        public GameObject kaibutsuchain;
    }
    [System.Serializable]
    public class St04UpObj {
        public GameObject itemabcus;
        public GameObject itempencil;
        public GameObject itemprotractor;
        public GameObject protractoruse;
        public GameObject printans;
        public GameObject regifuta;
        public GameObject regibatr;
        public GameObject regibatb;
        public GameObject pandabat;
        public GameObject reziright;
        public TweenAlpha kaibutsuchain;
    }
    [System.Serializable]
    public class St04ColObj {

    }
    [System.Serializable]
    public class St04TweenObj {
        public TweenRotation pandaarm;
    }

    [Header("St04変数")]
    [SerializeField] St04Obj st04;
    [SerializeField] St04UpObj st04up;
    [SerializeField] St04ColObj st04col;
    [SerializeField] St04TweenObj st04tween;

    /// <summary>
    /// workcnt is 0 until both prints are solved, 1 after HomeWorkAfter, and 2 once BackBtnAction
    /// has handed out the panda.
    /// </summary>
    int workcnt;//宿題用
    /// <summary>
    /// clearcnt goes from 0 to 1 in OnKaibutsu, then 1 to 2 and 2 to 3 on successive back presses;
    /// at 3 no further step is handled.
    /// </summary>
    int clearcnt;//ステージクリア用

    bool isleftok, isrightok;

    bool ispanda;

    //----------初期化終了----------

    protected override IEnumerator Start() {

        yield return StartCoroutine(base.Start());

        ui.tool.action.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);

        yield return new WaitForSeconds(0.01f);

        UpscreenShow("Up_Text","upscreen",false); TextShow("会話St04", 0);
    }

    protected override void StageUpdate() {
        // Checked every frame; the centre move button is shown once both prints are solved and no
        // close-up screen is up.
        if (isleftok && isrightok) {
            if (!up_screen.isUp) {
                ui.tool.move.btn_center.SetActive(true);
            }
        }
    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null) {
        base.Gimmic(obj3d, obj2d);

        if (obj2d != null) {
            Debug.Log(obj2d.name);
        }
    }

    public override void LocationEvent(int screen_num) {
        base.LocationEvent(screen_num);
    }

    public override void BackBtnAction() {
        base.BackBtnAction();
        // Both blocks run in the same call, so the workcnt step and the clearcnt step do not
        // exclude each other.
        if (workcnt == 1) {
            workcnt++;
            OnGetPanda();
        }
        // Example: after OnKaibutsu clearcnt is 1; the first back press sets it to 2 and starts
        // the chain fade, and the second sets it to 3, stops the music and starts StageClear.
        if (clearcnt == 1) {
            clearcnt = 2;
            UpscreenShow("Up_Scr05_Kaibutsu", "upscreen", true);
            ui.tool.action.obj.SetActive(false);
            StartCoroutine(IKaibutsuChainAfter());
        } else if (clearcnt == 2) {
            clearcnt = 3;
            AudioController.StopMusic(1);
            UpscreenClose(true);
            StartCoroutine(StageClear());
        }
    }

    /// <summary>
    /// Waits 0.5 s, plays the chain fade for 1.5 s, then hides the scene chain object and shows the
    /// follow-up text.
    /// </summary>
    IEnumerator IKaibutsuChainAfter() {
        yield return new WaitForSeconds(0.5f);
        st04up.kaibutsuchain.PlayForward();
        yield return new WaitForSeconds(1.5f);
        st04.kaibutsuchain.SetActive(false);

        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ04セリフ", 5);
    }

    public void OnItemAbacus() {
        ItemGet("small_item_abacus", false);
        st04.itemabcus.SetActive(false);
        st04up.itemabcus.SetActive(false);
        UpscreenShow("small_item_abacus", "upscreen", false);

        TextShow("アイテムゲット時St04", 4);
    }
    public void OnUpItemAbacus() {
        UpscreenShow("Up_Item_Abacus", "upscreen");
    }

    public void OnItemPencil() {
        ItemGet("small_item_pencil", false);
        st04up.itempencil.SetActive(false);
        UpscreenShow("small_item_pencil", "upscreen", false);

        TextShow("アイテムゲット時St04", 0);
    }

    public void OnItemProtractor() {
        ItemGet("small_item_protractor", false);
        st04up.itemprotractor.SetActive(false);
        UpscreenShow("small_item_protractor", "upscreen", false);

        TextShow("アイテムゲット時St04", 2);
    }

    public void OnPrintLeft() {
        UpscreenShow("Up_Scr08_Print_Rotation", "upscreen");
        TextShow("ステージ04セリフ", 14);
    }

    public void OnUpPrintLeft() {
        // With the protractor selected, the first tap consumes it and places it on the print;
        // later taps open the protractor close-up only if it was placed.
        if (item.item_state.Contains("small_item_protractor_u")) {
            ItemUse("small_item_protractor");
            st04up.protractoruse.SetActive(true);
        } else {
            if (st04up.protractoruse.activeSelf) {
                UpscreenShow("Up_Scr08_Protractor", "upscreen");
            }
        }
    }

    public void OnUpLeftAnswerFrame() {
        if (!isleftok) {
            UpscreenShow("Up_Scr08_Print_Ans", "upscreen");
        }
    }

    public void LeftOk() {
        isleftok = true;
        st04up.printans.SetActive(true);
        // Whichever of LeftOk and RightOk runs second sees the other flag set and calls
        // HomeWorkAfter; the first one only shows a hint line.
        if (isrightok) {
            HomeWorkAfter();
        } else {
            TextShow("ステージ04セリフ", 16);
        }
    }

    public void OnPrintRight() {
        if (!isrightok) {
            UpscreenShow("Up_Scr08_Print_Ans_Star", "upscreen");
            TextShow("ステージ04セリフ", 14);
        }
    }

    public void RightOk() {
        isrightok = true;
        if (isleftok) {
            HomeWorkAfter();
        } else {
            TextShow("ステージ04セリフ", 16);
        }
    }

    void HomeWorkAfter() {
        ItemUse("small_item_pencil");
        // Moves workcnt from 0 to 1, so the next BackBtnAction call grants the panda.
        workcnt++;
        TextShow("ステージ04セリフ", 10);
    }

    public void OnGetPanda() {
        // ispanda keeps the panda from being granted a second time, whichever caller reaches this
        // method.
        if (!ispanda) {
            UpscreenClose(true);
            ispanda = true;
            ItemGet("small_item_panda", false);
            UpscreenShow("small_item_panda", "upscreen", false);
        }
    }

    public void OnUpRegiSide() {
        // The first tap only opens the lid. Later taps grant the battery only when both battery
        // parts are showing, and then hide them.
        if (!st04up.regifuta.activeSelf) {
            st04up.regifuta.SetActive(true);
        } else {
            if (st04up.regibatr.activeSelf && st04up.regibatb.activeSelf) {
                ItemGet("small_item_battery_2_st04", false);
                st04up.reziright.SetActive(false);
                st04up.regibatr.SetActive(false);
                st04up.regibatb.SetActive(false);
                UpscreenShow("small_item_battery_2_st04", "upscreen", false);
            }
        }
    }

    public void OnUpPanda() {
        if (!st04up.pandabat.activeSelf) {
            UpscreenShow("item_Panda_Up","upscreen");
        }
    }

    public void OnUpPandaBat() {
        if (item.item_state.Contains("small_item_battery_2_st04_u")) {
            AudioController.Play("tap_move_01");
            ItemUse("small_item_battery_2_st04");
            st04up.pandabat.SetActive(true);
            // Close-up input stays blocked until IPandaAfter releases it at the end of its 1 s
            // sequence.
            UpEventStop(true);
            StartCoroutine(IPandaAfter());
        }
    }

    IEnumerator IPandaAfter() {
        yield return new WaitForSeconds(0.5f);
        PandaChange();
        yield return new WaitForSeconds(0.5f);
        st04tween.pandaarm.PlayForward();
        TextShow("アイテムゲット時St04", 8);
        UpEventStop(false);
    }
    
    public void PandaChange() {
        UpscreenClose(true);
        UpscreenShow("small_item_panda", "upscreen");
    }

    public void OnKaibutsu() {
        // Needs both the panda selected in the inventory and its fitted battery; otherwise one of
        // two random lines is shown.
        if (item.item_state.Contains("small_item_panda_u")&&st04up.pandabat.activeSelf) {
            AudioController.PlayMusic("title");
            ui.tool.top.obj.SetActive(false);
            ItemUse("small_item_panda");
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ04セリフ", 0);
            clearcnt++;
        } else {
            // The int overload of Random.Range excludes its maximum, so pick is 0 or 1.
            int pick = UnityEngine.Random.Range(0, 2);
            UpscreenShow("Up_Text", "upscreen", false);
            if(pick == 0) {
                TextShow("かいぶつセリフ", 0);
            }else {
                TextShow("かいぶつセリフ", 2);
            }
        }
    }

}
