/*
 * Runs stage 3 on top of GameManager, working with InputSt03 for the regi keypad. batcolors holds
 * a color code for each of two slots; OnRegiBattery puts the chosen battery in and returns the old
 * one to the inventory. When the slots hold black and red in either order, the regi powers on and
 * input.BatteryIn lets the keypad record presses, after which RegiInputOk opens the regi drawer.
 * Using small_item_name_panda in OnKaibutsu moves clearcnt to 1, and the next two back presses
 * play the chain scene and start StageClear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Manager03 : GameManager
{
    [Header("St03変数")]
    [SerializeField]
    St03Obj st03;

    [SerializeField]
    St03UpObj st03up;

    [SerializeField]
    St03ColObj st03col;

    [SerializeField]
    St03TweenObj st03tween;

    /// <summary>
    /// Sprite switchers for the two battery slots; each shows the sprite at its slot's color code.
    /// </summary>
    public List<SpriteController> batterys;

    /// <summary>
    /// Color code per slot, as OnRegiBattery assigns them: 0 black, 1 blue, 2 green, 3 red, 4
    /// white; the slots start as white and black.
    /// </summary>
    List<int> batcolors = new List<int> {4,0};

    public InputSt03 input;

    /// <summary>
    /// 1 after the panda item is used, 2 once the chain scene begins, 3 when StageClear starts.
    /// </summary>
    int clearcnt;

    /// <summary>
    /// Set once small_item_key_02 is spent on the middle drawer, which from then on toggles on each
    /// tap.
    /// </summary>
    bool iskey;

    /// <summary>
    /// Set by the first tap on the barcode; later taps open the round upscreen.
    /// </summary>
    bool isbarcord;

    /// <summary>
    /// Set by BatCheck when the slots hold black and red; it gates RegiInputOk and keeps the lid
    /// from opening again.
    /// </summary>
    bool isbattery;

    /// <summary>
    /// Set after the regi drawer opens, so RegiInputOk acts only once.
    /// </summary>
    bool isregiok;

    [Serializable]
    public class St03Obj
    {
        public GameObject itembattery;
        public GameObject itemlunchbox;
        public GameObject kaibutsuchain;
    }

    [Serializable]
    public class St03UpObj
    {
        public GameObject itemkey;
        public GameObject itembattery;
        public GameObject itemlunchbox;
        public GameObject dressermid;
        public GameObject midinbook;
        public GameObject midbookopen;
        public GameObject barcordbefore;
        public GameObject barcordafter;
        public GameObject batopen;
        public GameObject regilight;
        public GameObject regiopen;
        public GameObject itemnamepanda;

        public TweenAlpha kaibutsuchain;
    }

    [Serializable]
    public class St03ColObj
    {
    }


    [Serializable]
    public class St03TweenObj
    {
    }

    protected override IEnumerator Start()
    {
        yield return StartCoroutine(base.Start());
        ui.tool.action.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);
        yield return new WaitForSeconds(0.01f);
        UpscreenShow("Up_Text","upscreen", false);
        TextShow("会話St03", 0);
    }
    protected override void StageUpdate()
    {

    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);
        if (obj2d != null)
        {
            Debug.Log(obj2d.name);
        }
    }

    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
    }

    public override void BackBtnAction()
    {
        base.BackBtnAction();

        // The else keeps one back press from advancing two steps.
        if (clearcnt == 1)
        {
            clearcnt++;
            UpscreenShow("Up_Scr05_Kaibutsu","upscreen", true);
            ui.tool.action.obj.SetActive(false);
            StartCoroutine(IKaibutsuChainAfter());
        }
        else if (clearcnt == 2)
        {
            AudioController.StopMusic(1);
            UpscreenClose(true);
            clearcnt++;
            StartCoroutine(StageClear());
        }
    }

    IEnumerator IKaibutsuChainAfter()
    {
        yield return new WaitForSeconds(0.5f);
        st03up.kaibutsuchain.PlayForward();
        yield return new WaitForSeconds(1.5f);
        st03.kaibutsuchain.SetActive(false);
        UpscreenShow("Up_Text","upscreen", false);
        TextShow("ステージ03セリフ", 3);
    }

    public void OnItemkey()
    {
        ItemGet("small_item_key_02", false, true);
        st03up.itemkey.SetActive(false);
        UpscreenShow("small_item_key_02","upscreen", false);
        TextShow("アイテムゲット時St03", 2);
    }

    public void OnItemBattery()
    {
        ItemGet("small_item_battery_red", false, false);
        ItemGet("small_item_battery_blue", false, false);
        // Red, blue and green come from this pickup; black and white start in the slots and reach
        // the inventory only when ChangeBattery swaps them out.
        ItemGet("small_item_battery_green", false, true);
        st03.itembattery.SetActive(false);
        st03up.itembattery.SetActive(false);
        UpscreenShow("Up_Get_item_battery","upscreen", false);
        TextShow("アイテムゲット時St03", 4);
    }

    public void OnUpDeskPaper()
    {
        UpscreenShow("Up_Scr06_DeskMemo","upscreen", true);
    }

    public void OnItemLunchBox()
    {
        ItemGet("small_item_lunchbox", false, true);
        st03.itemlunchbox.SetActive(false);
        st03up.itemlunchbox.SetActive(false);
        UpscreenShow("small_item_lunchbox","upscreen", false);
        TextShow("アイテムゲット時St03", 0);
    }

    public void OnDresserMiddle()
    {
        if(!iskey)
        {
            if(item.item_state.Contains("small_item_key_02_u"))
            {
                ItemUse("small_item_key_02");
                iskey = true;
                TextShow("共通セリフ", 20);
            }
            else
            {
                TextShow("共通セリフ", 8);
                AudioController.Play("not_open");
            }
        }
        else
        {
            st03up.dressermid.SetActive(!st03up.dressermid.activeSelf);
            if(st03up.dressermid.activeSelf)
            {
                AudioController.Play("door_open_01");
            }
            else
            {
                AudioController.Play("door_close_01");
            }
        }
    }

    public void OnMidIn()
    {
        st03up.midinbook.SetActive(true);
        // Resets the book to closed each time the drawer-inside upscreen opens.
        st03up.midbookopen.SetActive(false);
        UpscreenShow("Up_Scr02_Dresser_In","upscreen", true);
    }

    public void OnMidBook()
    {
        TextClose();
        AudioController.Play("book(open_close)");
        st03up.midinbook.SetActive(false);
        st03up.midbookopen.SetActive(true);
    }

    public void OnRegiBtn()
    {
        UpscreenShow("Up_Scr05_Regi_Btn","upscreen", true);
    }

    IEnumerator IRegiOn()
    {
        yield return new WaitForSeconds(0.5f);
        UpscreenBack();

        yield return new WaitForSeconds(0.5f);
        // The regi light turns on 0.5 seconds after going back, and the keypad is enabled through
        // input.BatteryIn another 0.5 seconds later.
        st03up.regilight.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        input.BatteryIn();
        TextShow("ステージ03セリフ", 13);
        // Releases the UpEventStop(true) that BatCheck set before starting this coroutine.
        UpEventStop(false);
    }

    public void RegiInputOk()
    {
        // Before the batteries are right the keypad result is ignored, and after the drawer opens
        // it is not repeated.
        if (isbattery && !isregiok)
        {
            AudioController.Play("lock_open_01");
            UpEventStop(true);
            StartCoroutine(IRegiInputAfter());
        }
        
    }

    IEnumerator IRegiInputAfter()
    {
        yield return new WaitForSeconds(0.8f);
        UpscreenBack();
        yield return new WaitForSeconds(0.5f);
        isregiok = true;
        AudioController.Play("register_drawer_open");
        st03up.regiopen.SetActive(true);
        UpEventStop(false);
    }

    public void OnRegiBarcode()
    {
        if(!isbarcord)
        {
            AudioController.Play("tap_move_01");
            st03up.barcordbefore.SetActive(false);
            st03up.barcordafter.SetActive(true);
            isbarcord = true;
        }
        
        else
        {
            UpscreenShow("Up_Scr05_Regi_Round","upscreen", true);
        }
    }

    public void OnRegiSide()
    {
        // The lid is shown closed each time the side upscreen opens; OnUpRegiSide opens it only
        // while the batteries are not yet correct.
        st03up.batopen.SetActive(false);
        UpscreenShow("Up_Scr05_Regi_Side","upscreen", true);
    }

    public void OnUpRegiSide()
    {
        // The sound, lid and line play only while the batteries are not yet correct and the lid is
        // still closed.
        if(!isbattery && !st03up.batopen.activeSelf)
        {
            AudioController.Play("lid_open_01");
            st03up.batopen.SetActive(true);
            TextShow("ステージ03セリフ", 11);
        }
    }

    public void OnRegiBattery(int num)
    {
        // Battery names are tested in the order black, blue, green, red, white, and only the first
        // one whose _u entry is in item_state is placed; if none is, nothing happens.
        if(item.item_state.Contains("small_item_battery_black_u"))
        {
            AudioController.Play("tap_move_01");
            ItemUse("small_item_battery_black");
            // ChangeBattery must run before batcolors[num] is overwritten, since it reads the old
            // code to give that battery back.
            ChangeBattery(num);
            batcolors[num] = 0;
            batterys[num].ChangeNum(batcolors[num]);
            BatCheck();
        }
        else if(item.item_state.Contains("small_item_battery_blue_u"))
        {
            AudioController.Play("tap_move_01");
            ItemUse("small_item_battery_blue");
            ChangeBattery(num);
            batcolors[num] = 1;
            batterys[num].ChangeNum(batcolors[num]);
            BatCheck();
        }
        else if(item.item_state.Contains("small_item_battery_green_u"))
        {
            AudioController.Play("tap_move_01");
            ItemUse("small_item_battery_green");
            ChangeBattery(num);
            batcolors[num] = 2;
            batterys[num].ChangeNum(batcolors[num]);
            BatCheck();
        }
        else if(item.item_state.Contains("small_item_battery_red_u"))
        {
            AudioController.Play("tap_move_01");
            ItemUse("small_item_battery_red");
            ChangeBattery(num);
            batcolors[num] = 3;
            batterys[num].ChangeNum(batcolors[num]);
            BatCheck();
        }
        else if(item.item_state.Contains("small_item_battery_white_u"))
        {
            AudioController.Play("tap_move_01");
            ItemUse("small_item_battery_white");
            ChangeBattery(num);
            batcolors[num] = 4;
            batterys[num].ChangeNum(batcolors[num]);
            BatCheck();
        }
    }

    void ChangeBattery(int num)
    {
        // Returns the battery now in slot num to the inventory. Example: with batcolors {4,0} and
        // red placed in slot 0, this adds white back, the caller sets slot 0 to 3, and BatCheck
        // sees {3,0}.
        switch(batcolors[num])
        {
            case 0:
            ItemGet("small_item_battery_black", false, false);
            break;

            case 1:
            ItemGet("small_item_battery_blue", false, false);
            break;

            case 2:
            ItemGet("small_item_battery_green", false, false);
            break;

            case 3:
            ItemGet("small_item_battery_red", false, false);
            break;

            case 4:
            ItemGet("small_item_battery_white", false, false);
            break;
        }
    }

    void BatCheck()
    {
        // Accepts black plus red in either slot: {0,3} and {3,0} pass, while {0,0} or {3,3} do
        // not.
        if ((batcolors[0] == 0 && batcolors[1] == 3) || (batcolors[0] == 3 && batcolors[1] == 0))
        {
            isbattery = true;
            // ItemUse runs for all five colors, the two in the slots included.
            ItemUse("small_item_battery_black");
            ItemUse("small_item_battery_blue");
            ItemUse("small_item_battery_green");
            ItemUse("small_item_battery_red");
            ItemUse("small_item_battery_white");
            // Held until the UpEventStop(false) at the end of IRegiOn, after its 1.5 seconds of
            // waits.
            UpEventStop(true);
            StartCoroutine(IRegiOn());
        }
    }

    public void OnItemDoll()
    {
        ItemGet("small_item_name_panda", false, true);
        st03up.itemnamepanda.SetActive(false);
        UpscreenShow("small_item_name_panda","upscreen", false);
        TextShow("アイテムゲット時St03", 10);
    }

    public void OnKaibutsu()
    {
        if(item.item_state.Contains("small_item_name_panda_u"))
        {
            AudioController.PlayMusic("title");
            ui.tool.top.obj.SetActive(false);
            ItemUse("small_item_name_panda");
            UpscreenShow("Up_Text","upscreen", false);
            TextShow("ステージ03セリフ", 0);
            // Moves clearcnt to 1, so the next back press starts the chain scene.
            clearcnt++;
        }
        else
        {
            // Range with ints excludes the upper bound, so pick is 0 or 1 and each line shows
            // about half the time.
            int pick = UnityEngine.Random.Range(0,2);
            UpscreenShow("Up_Text","upscreen", false);
            // Shows index 0 or 2 of these lines; index 1 is not used here.
            if( pick == 0)
            {
                TextShow("かいぶつセリフ", 0);
            }
            else
            {
                TextShow("かいぶつセリフ", 2);
            }
        }
    }
}
