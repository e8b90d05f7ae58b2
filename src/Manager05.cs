/*
 * Runs another GameManager stage as a chain of item puzzles driven by button handlers from the
 * scene. Each step depends on an item selected in item.item_state (its name plus "_u") or on which
 * close-up objects are active. BackBtnAction acts on three counters: startcnt hands out the door
 * key after the opening text, keycnt moves to Screen_04 after the door is unlocked, and clearcnt
 * runs the chain fade and then StageClear after OnKaibutsu succeeds. Handlers that play a timed
 * animation call UpEventStop(true) and release it when the animation or coroutine ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;

public class Manager05 : GameManager {

    //----------初期化開始----------

    [System.Serializable]
    public class St05Obj {
        public GameObject kaibutsuchain;
    }
    [System.Serializable]
    public class St05UpObj {
        public GameObject itemlight, bedlight, itemtowel, towelback, footprint;
        public GameObject bookdirt, shelfdoor, itemschop, sand, sandback;
        public GameObject itemcan, canlid;
        public GameObject lightoff, lighton;
        public TweenRotation clockred, clockblue;
        public TweenAlpha kaibutsuchain;
    }
    [System.Serializable]
    public class St05ColObj {
        public GameObject keycol;
    }
    [System.Serializable]
    public class St05TweenObj {

    }

    [Header("St05変数")]
    [SerializeField] St05Obj st05;
    [SerializeField] St05UpObj st05up;
    [SerializeField] St05ColObj st05col;
    [SerializeField] St05TweenObj st05tween;

    /// <summary>
    /// Start sets this to 1, so the first back press after the opening text gives the key; the
    /// value 2 prevents a second grant.
    /// </summary>
    int startcnt;//初回用
    int clearcnt;//クリア用
    /// <summary>
    /// Set to 1 right after the key is used and to 2 once the back press has moved to Screen_04.
    /// </summary>
    int keycnt;

    /// <summary>
    /// Once true, tapping the door moves straight to Screen_04 instead of opening the door
    /// close-up.
    /// </summary>
    bool iskeyuse;
    /// <summary>
    /// IShelfOpen sets this after the code is entered; from then on the shelf tap toggles the door
    /// instead of showing the input screen.
    /// </summary>
    bool isinput;
    //----------初期化終了----------

    protected override IEnumerator Start() {

        yield return StartCoroutine(base.Start());

        ui.tool.move.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);

        yield return new WaitForSeconds(0.01f);

        startcnt = 1;
        UpscreenShow("Up_Text", "upscreen", false); TextShow("会話St05", 0);
    }

    protected override void StageUpdate() {
    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null) {
        base.Gimmic(obj3d, obj2d);
    }

    public override void LocationEvent(int screen_num) {
        base.LocationEvent(screen_num);
    }

    public override void TapBtnAction(string text_gimmic = "") {
        base.TapBtnAction(text_gimmic);
    }

    public override void BackBtnAction() {
        base.BackBtnAction();
        // These checks run independently in one call, and each counter guard makes its step happen
        // once.
        if(startcnt == 1) {
            startcnt = 2;
            ItemGet("small_item_key_st05", false);
            UpscreenShow("small_item_key_st05", "upscreen", false);
        }
        if (keycnt == 1) {
            keycnt = 2;
            UpscreenClose(true);
            LocationMove("Screen_04");
        }
        // clearcnt 1, set by OnKaibutsu, starts the chain fade; the next back press at 2 stops the
        // music and starts StageClear, leaving the counter at 3.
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

    IEnumerator IKaibutsuChainAfter() {
        yield return new WaitForSeconds(0.5f);
        st05up.kaibutsuchain.PlayForward();
        yield return new WaitForSeconds(1.5f);
        st05.kaibutsuchain.SetActive(false);

        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ05セリフ", 3);
    }

    public void OnScr00Door() {
        if (!iskeyuse) {
            UpscreenShow("Up_Scr00_Door", "upscreen");
        }else {
            AudioController.Play("move");
            LocationMove("Screen_04");
        }
    }
    public void OnUpScr00DoorKey() {
        // If the key is not selected, the door stays locked and a fallback line and sound play.
        if (item.item_state.Contains("small_item_key_st05_u")) {
            AudioController.Play("lock_open_01");
            ItemUse("small_item_key_st05");
            iskeyuse = true;
            keycnt = 1;
            st05col.keycol.SetActive(false);
            TextShow("共通セリフ", 20);
        } else {
            TextShow("共通セリフ", 8);
            AudioController.Play("not_open");
        }
    }

    public void OnItemLight() {
        ItemGet("small_item_flashlight",false);
        st05up.itemlight.SetActive(false);
        UpscreenShow("small_item_flashlight", "upscreen",false);

        TextShow("アイテムゲット時St05", 0);
    }
    public void OnUpItemLight() {
        AudioController.Play("tap_move_02");
        // Flips both objects, so one of lightoff and lighton is active as long as exactly one was
        // active before.
        st05up.lightoff.SetActive(!st05up.lightoff.activeSelf);
        st05up.lighton.SetActive(!st05up.lighton.activeSelf);
        if (st05up.lighton.activeSelf) {
            TextShow("ステージ05セリフ", 7);
        }
    }

    public void OnUpBedUnder() {
        if (item.item_state.Contains("small_item_flashlight_u")) {
            // The bed reveal needs the flashlight both selected and switched on; otherwise the tap
            // does nothing.
            if (st05up.lighton.activeSelf) {
                ItemUse("small_item_flashlight");
                st05up.bedlight.SetActive(true);
                TextShow("ステージ05セリフ", 17);
            }
        }
    }

    public void OnItemBoots() {
        ItemGet("small_item_boots", false);
        st05up.bedlight.SetActive(false);
        UpscreenShow("small_item_boots", "upscreen", false);

        TextShow("アイテムゲット時St05", 2);
    }

    public void OnUpItemBoots() {
        UpscreenShow("Up_Item_Boots", "upscreen");
    }

    public void OnScr04Flower() {
        // Without boots selected, the first visit only gives a hint. With boots it reveals the
        // footprints, and after that later taps just reopen the flowerbed view.
        if (!st05up.footprint.activeSelf) {
            if (item.item_state.Contains("small_item_boots_u")) {
                AudioController.Play("footprint");
                st05up.footprint.SetActive(true);
                UpscreenShow("Up_Scr04_flowerbed", "upscreen");
            } else {
                TextShow("ステージ05セリフ", 11);
            }
        } else {
            UpscreenShow("Up_Scr04_flowerbed", "upscreen");
        }
    }

    public void OnItemTowel() {
        ItemGet("small_item_towel_stain", false);
        st05up.itemtowel.SetActive(false);
        st05up.towelback.SetActive(false);
        UpscreenShow("small_item_towel_stain", "upscreen", false);

        TextShow("アイテムゲット時St05", 4);
    }

    public void OnUpScr04Water() {
        // Swaps the stained towel for a clean one, which OnUpClockBook needs in order to wipe the
        // book.
        if (item.item_state.Contains("small_item_towel_stain_u")) {
            AudioController.Play("towel_wet");
            ItemUse("small_item_towel_stain");
            ItemGet("small_item_towel", false);
            UpscreenShow("small_item_towel", "upscreen", false);

            TextShow("アイテムゲット時St05", 6);
        }
    }

    public void OnUpClockBook() {
        // While the dirt is showing, the clean towel removes it; once it is gone, taps open the
        // book close-up.
        if (st05up.bookdirt.activeSelf) {
            if (item.item_state.Contains("small_item_towel_u")) {
                AudioController.Play("towel_stain");
                ItemUse("small_item_towel");
                st05up.bookdirt.SetActive(false);
                TextShow("ステージ05セリフ", 15);
            } else {
                TextShow("ステージ05セリフ", 9);
            }
        } else {
            UpscreenShow("Up_Scr02_Book", "upscreen");
        }
    }

    public void OnClockRed() {
        AudioController.Play("clock");
        // Turns the hand 30 degrees on z from its current angle; for example, a z of 90 tweens
        // from 90 to 60. Input stays blocked until ClockTweenEnd calls UpEventStop(false).
        Vector3 clocklocal = st05up.clockred.transform.localEulerAngles;
        st05up.clockred.from = clocklocal;
        st05up.clockred.to = new Vector3(clocklocal.x, clocklocal.y, clocklocal.z - 30);
        st05up.clockred.ResetToBeginning();
        st05up.clockred.PlayForward();
        UpEventStop(true);
    }
    public void OnClockBlue() {
        AudioController.Play("clock");
        Vector3 clocklocal = st05up.clockblue.transform.localEulerAngles;
        st05up.clockblue.from = clocklocal;
        st05up.clockblue.to = new Vector3(clocklocal.x, clocklocal.y, clocklocal.z - 30);
        st05up.clockblue.ResetToBeginning();
        st05up.clockblue.PlayForward();
        UpEventStop(true);
    }
    public void ClockTweenEnd() {
        UpEventStop(false);
    }

    public void OnUpScr04Shelf() {
        // Before the code is entered, the tap shows the input close-up; afterwards it toggles the
        // door and plays the matching sound.
        if (!isinput) {
            UpscreenShow("Up_Scr04_ShelfInput","upscreen");
        } else {
            st05up.shelfdoor.SetActive(!st05up.shelfdoor.activeSelf);
            if (st05up.shelfdoor.activeSelf) {
                AudioController.Play("door_open_01");
            } else {
                AudioController.Play("door_close_01");
            }
        }
    }
    public void InputOk() {
        AudioController.Play("lock_open_01");
        UpEventStop(true);
        StartCoroutine(IShelfOpen());
    }

    /// <summary>
    /// Waits 0.8 s, goes back from the input screen, waits 0.5 s, opens the door and sets isinput,
    /// then restores input.
    /// </summary>
    IEnumerator IShelfOpen() {
        yield return new WaitForSeconds(0.8f);
        UpscreenBack();
        yield return new WaitForSeconds(0.5f);
        AudioController.Play("door_open_01");
        st05up.shelfdoor.SetActive(true);
        isinput = true;
        UpEventStop(false);
    }

    public void OnItemSchop() {
        ItemGet("small_item_schop", false);
        st05up.itemschop.SetActive(false);
        UpscreenShow("small_item_schop", "upscreen", false);

        TextShow("アイテムゲット時St05", 8);
    }
    public void OnUpSandYama() {
        // The shovel branch runs whenever the shovel is selected; the hint branch runs only while
        // sand is still visible.
        if (item.item_state.Contains("small_item_schop_u")) {
            AudioController.Play("schop");
            ItemUse("small_item_schop");
            st05up.sand.SetActive(false);
            st05up.sandback.SetActive(false);
        } else if (st05up.sand.activeSelf) {
            TextShow("ステージ05セリフ", 13);
        }
    }

    public void OnItemCan() {
        ItemGet("small_item_can", false);
        st05up.itemcan.SetActive(false);
        UpscreenShow("small_item_can", "upscreen", false);

        TextShow("アイテムゲット時St05", 10);
    }

    public void OnUpItemCan() {
        // The first tap removes the lid. The next one consumes the can, grants the sketch and
        // closes the close-up before showing the sketch.
        if (st05up.canlid.activeSelf) {
            AudioController.Play("can(open_close)");
            st05up.canlid.SetActive(false);
        } else {
            ItemUse("small_item_can");
            ItemGet("small_item_sketch", false);
            UpscreenClose(true);
            UpscreenShow("small_item_sketch", "upscreen", false);
            TextShow("アイテムゲット時St05", 12);
        }
    }
    public void OnKaibutsu() {
        // A selected sketch raises clearcnt to 1 for BackBtnAction; without it, one of two lines
        // is chosen at random.
        if (item.item_state.Contains("small_item_sketch_u")) {
            AudioController.PlayMusic("title");
            ui.tool.top.obj.SetActive(false);
            ItemUse("small_item_sketch");
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ05セリフ", 0);
            clearcnt++;
        } else {
            // pick chooses between TextShow index 0 and 2 with equal chance.
            int pick = UnityEngine.Random.Range(0, 2);
            UpscreenShow("Up_Text", "upscreen", false);
            if (pick == 0) {
                TextShow("かいぶつセリフ", 0);
            } else {
                TextShow("かいぶつセリフ", 2);
            }
        }
    }
}
