/*
 * Runs this stage's puzzle flow on top of GameManager. Tap handlers wired to scene objects hand
 * out and consume items through ItemGet and ItemUse, and check item_state for an entry with a _u
 * suffix before letting an item act. Progress is kept in counters and flags shared by the handlers
 * and BackBtnAction. BackBtnAction works as the step engine: each time an upscreen text is closed,
 * it checks firstcnt, bearcnt and clearcnt and advances any chain that is part way through. The
 * ending starts in OnKaibutsu, passes through St07Recollect's memory sequence and ends by saving
 * and loading the Result scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Manager07 : GameManager
{
    //------------------変数------------------//
    [Header("St07変数")]
    //オブジェクト関連
    [SerializeField] St07Obj st07;
    //upscreenオブジェクト
    [SerializeField] St07UpObj st07up;
    //コライダー取得
    [SerializeField] St07ColObj st07col;
    //Tween
    [SerializeField] St07TweenObj st07tween;
    //キーパッド
    public GameObject keyinput;
    //記憶再生
    public St07Recollect recolle;
    //カウント
    int bearcnt = 0;//st07GimmicBook内アイテム取得回数
    /// <summary>
    /// Start raises this to 1, so the first close of the opening text swaps in the note cover.
    /// BackBtnAction then moves it to 2, where it stays.
    /// </summary>
    int firstcnt = 0;//アイテム投入回数
    /// <summary>
    /// Ending step counter. It stays at 0 until OnKaibutsu sets it to 1. After that, each close of
    /// an upscreen text in BackBtnAction moves it one step, up to 6 after the Result scene move,
    /// where no branch matches any more.
    /// </summary>
    int clearcnt = 0;//クリア前処理回数
    //ブール値
    bool ishomefirst = false;//初回ホーム画面に戻ったか
    bool isinputok = false;//パスワードが解除されたか
    bool ispaper = false;//お札を見たか
    bool isribbon = false;//リボンを見たか
    bool iscup = false;//カップを見たか
    bool isrecollect = false;//記憶再生したか
    bool iscanget = false;//丸底フラスコを取得したか
    /// <summary>
    /// Set once the magnet has lifted the carpet in the storage upscreen. OnScr02CarpetBack hides
    /// carpetunder every time it opens that view, and this flag lets later visits lift the carpet
    /// again without the magnet.
    /// </summary>
    bool iscarpet = false;
    /// <summary>
    /// Set on the first look into the storage upscreen. It guards that view's one-time line and,
    /// together with isbearget, decides whether LocationEvent shows the center move button on
    /// screen 0.
    /// </summary>
    bool iscarpetlook = false;
    /// <summary>
    /// Set when OnItemMagnet takes the magnet; from then on the screen 0 center move button stays
    /// hidden.
    /// </summary>
    bool isbearget;

    //-------------------初回呼び出し関数-------------------//
    protected override IEnumerator Start()
    {
        // Waiting for the base coroutine first lets GameManager finish its setup before the move
        // and action tools are switched on.
        yield return StartCoroutine(base.Start());
        ui.tool.move.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);

        yield return new WaitForSeconds(0.01f);
        // firstcnt becomes 1 here, so the first close of this opening text runs the note cover
        // step in BackBtnAction.
        firstcnt++;
        UpscreenShow("Up_Text", "upscreen", false);//会社が倒産した話
        TextShow("会話St07", 0, true);
    }
    protected override void StageUpdate()
    {
        base.StageUpdate();
    }

    //-------------------ギミック--------------------//
    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);
    }

    //-------------------Screen_* →　Screen_*　の間に実行される処理--------------------//
    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
        // On screen 0 the center move button is shown only after the storage view has been looked
        // into and before the magnet has been taken.
        if (screen_num == 0 && iscarpetlook && !isbearget)
        {
            ui.tool.move.btn_center.SetActive(true);
        }

        //homeクリア後画面に戻ってきた時にセリフを追加する
        if (screen_num == 8 && !ishomefirst)
        {
            // ishomefirst makes this extra line play only on the first arrival at screen 8.
            ishomefirst = true;
            UpscreenShow("Up_Text", "upscreen", false);//会社が倒産した話
            TextShow("会話St07", 11, true);
        }
    }

    //----------------返さない詳細用処理--------------//
    public override void TapBtnAction(string text_gimmic = "")
    {
        base.TapBtnAction(text_gimmic);
    }

    //----------------UpScreen_Text閉じた時に実行される処理--------------//
    public override void BackBtnAction()
    {
        // Each check below is independent, so one close can run several steps if their conditions
        // hold together. Each counter is raised before its new upscreen opens, so the next close
        // moves on to the following step.
        base.BackBtnAction();
        //ベア表示▶記憶再生前　
        if ((isribbon || iscup || ispaper) && !isrecollect)
        {
            // Runs once, on the first close after any of the ribbon, cup or papers views has been
            // seen; isrecollect blocks it afterwards.
            isrecollect = true;
            UpscreenClose(true);
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("アイテムゲット時St07", 16, true);
        }
        //アイテム取得前の表紙▶アイテム取得後の表紙
        if (firstcnt == 1)
        {
            // Start left firstcnt at 1, so this runs when the opening dialogue is closed and
            // leaves the counter at 2 for good.
            firstcnt++;
            ItemGet("small_item_note_cover", false, true);
            UpscreenShow("small_item_note_cover", "upscreen", false);
        }
        //ベアが水に濡れて変色する遷移
        if (bearcnt == 1)
        {
            // bearcnt goes from 1 (set by OnItemMagnet) to 2 when the magnet view is closed,
            // showing text 13. Closing that text sets it to 3 and returns to Screen_00; at 3
            // neither branch runs again.
            bearcnt++;
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("会話St07", 13, true);
        }
        else if (bearcnt == 2)
        {
            bearcnt++;
            UpscreenClose(true);
            LocationMove("Screen_00");
        }
        //クリア前処理ステップ
        if (clearcnt == 1)
        {
            // Step 1, set by OnKaibutsu. The blocker and the hidden move tools keep the player on
            // this screen while St07Recollect plays the memory sequence.
            clearcnt++;
            screen.blocker.SetActive(true);
            ui.tool.move.obj.SetActive(false);

            recolle.RecollectStart();
        }
        else if (clearcnt == 2)
        {
            // Steps 2 to 4 each open one more upscreen, and closing it triggers the following
            // step.
            clearcnt++;
            UpscreenShow("small_item_bear", "upscreen", true);
            TextShow("ステージ07セリフ", 9, true);
        }
        else if (clearcnt == 3)
        {
            clearcnt++;
            UpscreenClose(true);
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ07セリフ", 11, true);
        }
        else if (clearcnt == 4)
        {
            clearcnt++;
            // Step 4 hides the action tools and starts the chain fade. IKaibutsuChainAfter opens
            // text 33 about 2 seconds later, and closing that text runs step 5.
            UpscreenShow("Up_Scr05_Kaibutsu", "upscreen", true);

            ui.tool.action.obj.SetActive(false);
            StartCoroutine(IKaibutsuChainAfter());
        }
        else if (clearcnt == 5)
        {
            // Final step: fades out talk_end over 2 seconds, starts the server send, saves the
            // stage and loads Result. clearcnt ends at 6, so no branch matches afterwards.
            UpscreenClose(true);
            ui.tool.move.obj.SetActive(false);
            clearcnt++;
            AudioController.Stop("talk_end", 2f);
            StartCoroutine(clear.ServerSend());
            clear.StageSave();
            StartCoroutine(SceneMove("Result"));
        }
    }

    //記憶再現
    public void RecolleAfter()
    {
        // Plays talk_end, which the final BackBtnAction step stops, and opens text 3. Closing it
        // advances clearcnt from 2.
        AudioController.Play("talk_end");
        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ07セリフ", 3, true);
    }
    IEnumerator IKaibutsuChainAfter()
    {
        // The delay before text 33 is 0.5 + 1.5 = 2 seconds. The scene chain object is hidden only
        // after the upscreen chain fade has had its 1.5 seconds.
        yield return new WaitForSeconds(0.5f);

        st07up.kaibutsuchain.PlayForward();

        yield return new WaitForSeconds(1.5f);

        st07.kaibutsuchain.SetActive(false);

        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ07セリフ", 33, true);
    }

    //-------------------------------------------------------//
    //------------------ここから下がギミック処理------------------//
    //-------------------------------------------------------//

    //-------------------フローリング メファ変な影「中」--------------------//
    public void OnItemBear()
    {
         ItemGet("small_item_bear", false, true);
        // Hides the bear in both the scene and the upscreen, so it can't be taken twice.
        st07.itembear.SetActive(false);
        st07up.itembear.SetActive(false);
        UpscreenShow("small_item_bear", "upscreen", false);
        TextShow("アイテムゲット時St07", 0, true);
    }

    //-------------------1 カーペット「影」--------------------//
    public void OnScr02CarpetBack()
    {
        // The first tap swaps the closed carpet for the open one; later taps open the storage
        // upscreen.
        if (!st07.carpetopen.activeSelf)
        {
            AudioController.Play("book(open_close)");
            st07.carpetclose.SetActive(false);
            st07.carpetopen.SetActive(true);
        }
        else
        {
            UpscreenShow("Up_Scr02_Storage", "upscreen", true);
            // carpetunder and carpetinbox are reset to hidden each time this view opens, so
            // OnUpCarpetClose starts again from the closed carpet.
            st07up.carpetunder.SetActive(false);
            st07up.carpetinbox.SetActive(false);
            if (!iscarpetlook)
            {
                iscarpetlook = true;
                TextShow("会話St07", 8, true);
            }
        }
    }

    //-------------------1 ベア「内」--------------------//
    public void OnItemMagnet()
    {
        ItemGet("small_item_magnet", false, true);
        st07up.itemmagnet.SetActive(false);
        UpscreenShow("small_item_magnet", "upscreen", false);
        TextShow("アイテムゲット時St07", 2, true);
        // bearcnt 1 starts the two-close chain in BackBtnAction that ends back on Screen_00.
        bearcnt++;
        isbearget = true;
    }
    public void OnUpCarpetClose()
    {
        // Taps go in order: lift the carpet, open the box under it, then take the rope while
        // itemrope is still shown. Once the rope is taken, further taps on the opened box do
        // nothing.
        if (!st07up.carpetunder.activeSelf)//カーペット閉じた状態
        {
            // The first lift needs the magnet in its _u state. After that, iscarpet allows the
            // lift without it. With neither, hint text 8 plays.
            if (item.item_state.Contains("small_item_magnet_u"))
            {
                AudioController.Play("tap_move_01");
                iscarpet = true;
                st07up.carpetunder.SetActive(true);
            }
            else if (!iscarpet)
            {
                TextShow("会話St07", 8, true);
            }
            else
            {
                st07up.carpetunder.SetActive(true);
            }
        }
        else if (!st07up.carpetinbox.activeSelf)////カーペットを捲った後
        {
            AudioController.Play("book(open_close)");
            st07up.carpetinbox.SetActive(true);
        }
        else if (st07up.itemrope.activeSelf)//カーペット開いて空のベア表示され中がうっすら映ってる
        {
            ItemGet("small_item_rope", false, true);
            st07up.itemrope.SetActive(false);
            UpscreenShow("small_item_rope", "upscreen", false);
            TextShow("アイテムゲット時St07", 4, true);
        }
    }
    public void OnUpItemMagnet()
    {
        // Tapping the magnet with the rope in its _u state, or the rope with the magnet in
        // OnUpItemRope, consumes both and gives the same combined item.
        if (item.item_state.Contains("small_item_rope_u"))
        {
            ItemUse("small_item_magnet");
            ItemUse("small_item_rope");
            ItemGet("small_item_rope_magnet", false, true);
            UpscreenClose(true);
            UpscreenShow("small_item_rope_magnet", "upscreen", false);
        }
    }
    public void OnUpItemRope()
    {
        if (item.item_state.Contains("small_item_magnet_u"))
        {
            ItemUse("small_item_magnet");
            ItemUse("small_item_rope");
            ItemGet("small_item_rope_magnet", false, true);
            UpscreenClose(true);
            UpscreenShow("small_item_rope_magnet", "upscreen", false);
        }
    }
    public void OnUpScr07Loft()
    {
        if (item.item_state.Contains("small_item_rope_magnet_u"))
        {
            // UpEventStop(true) blocks upscreen taps while the rope tween plays; RopeTweenFinish
            // releases the block.
            UpEventStop(true);
            ItemUse("small_item_rope_magnet");
            st07tween.rope.gameObject.SetActive(true);
            AudioController.Play("rope_move");
            st07tween.rope.PlayForward();
        }
        else if(!iscanget)
        {
            // The hint line plays only before the can has been obtained.
            TextShow("会話St07",18,true);
        }
    }

    //-------------------2-------------------//
    //ロープTween関連
    public void RopeTweenFinish()
    {
        // Grants the can, hides the rope and lifts the block set by OnUpScr07Loft. iscanget
        // silences the loft hint from then on.
        ItemGet("small_item_can_st07", false, true);
        st07tween.rope.gameObject.SetActive(false);
        UpscreenShow("small_item_can_st07", "upscreen", false);
        iscanget = true;
        UpEventStop(false);
    }


    //-------------------2 缶--------------------//
    public void OnUpItemCan()
    {
        // The first tap removes the lid. The next tap consumes the can and gives two items, of
        // which only the handle is passed true as the last argument.
        if (st07up.canlid.activeSelf)
        {
            AudioController.Play("can(open_close)");
            st07up.canlid.SetActive(false);
        }
        else
        {
            ItemUse("small_item_can_st07");
            ItemGet("small_item_schedule", false, false);
            ItemGet("small_item_handle", false, true);
            UpscreenClose(true);
            UpscreenShow("Up_ScheduleHandle", "upscreen", false);
            TextShow("アイテムゲット時St07", 6, true);
        }
    }

    //-------------------2.5-------------------//
    //手帳状態によってメモが出る
    public void OnUpNoteLeft()
    {
        // Acts only with the schedule in its _u state; it consumes the schedule and shows both
        // note pages.
        if (item.item_state.Contains("small_item_schedule_u"))
        {
            AudioController.Play("paper");
            ItemUse("small_item_schedule");
            st07up.noteschedule.SetActive(true);
            st07up.notescheduleback.SetActive(true);
        }
    }
    //-------------------3 棚--------------------//
    public void OnScr01Shelf()
    {
        // Three states: no handle fitted, which needs the handle item and otherwise plays not_open
        // and a common line; handle fitted but closed; and open. Once the handle is fitted, taps
        // toggle between open and closed.
        if (!st07up.scr01shelfhandle.activeSelf)
        {
            if (item.item_state.Contains("small_item_handle_u"))
            {
                AudioController.Play("tap_move_02");
                ItemUse("small_item_handle");
                st07up.scr01shelfhandle.SetActive(true);
            }
            else
            {
                AudioController.Play("not_open");
                TextShow("共通セリフ", 18, true);
            }
        }
        else if (!st07up.scr01shelfopen.activeSelf)
        {
            AudioController.Play("door_open_01");
            st07up.scr01shelfopen.SetActive(true);
        }
        else
        {
            AudioController.Play("door_close_01");
            st07up.scr01shelfopen.SetActive(false);
        }
    }

    //-------------------4.5　数式ボックス--------------//
    public void OnItemMathBox()
    {
        ItemGet("small_item_box_lid", false, true);
        st07up.itembox.SetActive(false);
        UpscreenShow("small_item_box_lid", "upscreen", false);
        TextShow("アイテムゲット時St07", 8, true);
    }

    //-------------------4 数式立て--------------//
    public void OnUpItemMathBox()
    {
        // Before the password is solved, the box only leads to the input upscreen. After that, a
        // tap hides the lid if it is still shown, and otherwise shows the papers and sets ispaper.
        if (isinputok)
        {
            if (!st07up.boxlid.activeSelf)
            {
                ispaper = true;
                UpscreenShow("Up_NotePapers", "upscreen", true);
                TextShow("アイテムゲット時St07", 14, true);
            }
            else
            {
                st07up.boxlid.SetActive(false);
            }
        }
        else
        {
            UpscreenShow("Up_BoxInput", "upscreen", true);
        }
    }
    //裏面キーパス入力Upスクリーン
    public void OnUpItemMathBoxInput()
    {
        // UpEventStop(true) blocks upscreen taps while the keypad is up; BoxInputOk and BoxInputNg
        // both release the block.
        keyinput.SetActive(true);
        UpEventStop(true);
    }
    //------------シークレットパスワード処理---------//
    //正解
    public void BoxInputOk()
    {
        keyinput.SetActive(false);
        // isinputok also gates OnKaibutsu, so the ending can't start before the password is
        // solved.
        isinputok = true;
        st07up.inputtext.SetActive(true);
        StartCoroutine(IBoxInputOk());
    }

    IEnumerator IBoxInputOk()
    {
        // Waits 0.8 s with the entered text shown and backs out of the input upscreen. After 0.5 s
        // more, it opens the lid with a sound and then releases the block.
        yield return new WaitForSeconds(0.8f);
        UpscreenBack();

        yield return new WaitForSeconds(0.5f);
        AudioController.Play("book(open_close)");
        st07up.boxlid.SetActive(false);
        UpEventStop(false);
    }
    //不正解
    public void BoxInputNg()
    {
        TextShow("共通セリフ", 4, true);
        keyinput.SetActive(false);
        UpEventStop(false);
    }
    //カップ
    public void OnUpCupShow()
    {
        // Setting iscup, like isribbon and ispaper, makes the next BackBtnAction start the
        // one-time recollect prompt. The box lid upscreen is reopened before the detail view.
        iscup = true;
        UpscreenClose(true);
        UpscreenShow("small_item_box_lid", "upscreen", true);
        UpscreenShow("Up_Cup", "upscreen", true);
        TextShow("アイテムゲット時St07", 10, true);
    }
    //リボン
    public void OnUpRibbonShow()
    {
        isribbon = true;
        UpscreenClose(true);
        UpscreenShow("small_item_box_lid", "upscreen", true);
        UpscreenShow("Up_Ribbon", "upscreen", true);
        TextShow("アイテムゲット時St07", 12, true);
    }
    //書類
    public void OnUpPaperShow()
    {
        ispaper = true;
        UpscreenClose(true);
        UpscreenShow("small_item_box_lid", "upscreen", true);
        UpscreenShow("Up_NotePapers", "upscreen", true);
        TextShow("アイテムゲット時St07", 14, true);
    }

    //-------------------5 本棚「怪物」--------------------//
    public void OnKaibutsu()
    {
        if (isinputok)
        {
            if(item.item_state.Contains("small_item_box_lid_u"))
            {
                // With the password solved and the box lid in its _u state, this starts the
                // ending. It sets clearcnt to 1, hides the top tools, consumes the lid, hides all
                // three banners and sets ads_limiter.
                clearcnt++;
                ui.tool.top.obj.SetActive(false);
                ItemUse("small_item_box_lid");
                UpscreenShow("Up_Text", "upscreen", false);
                TextShow("ステージ07セリフ", 0, true);

                AdExtension.Singleton<AdManager>.Instance.BannerHide(new string[] { "上段バナー" });
                AdExtension.Singleton<AdManager>.Instance.BannerHide(new string[] { "下段バナー" });
                AdExtension.Singleton<AdManager>.Instance.BannerHide(new string[] { "下段バナーUP" });
                ads_limiter = true;
            }
            else
            {
                // Random.Range with ints excludes the upper bound, so pick is 0 or 1 and each of
                // the two monster lines has an even chance.
                int pick = Random.Range(0, 2);
                UpscreenShow("Up_Text", "upscreen", false);
                if (pick == 0)
                {
                    TextShow("かいぶつセリフ", 0, true);
                }
                else
                {
                    TextShow("かいぶつセリフ", 2, true);
                }
            }
        }
        else
        {
            int pick = Random.Range(0, 2);
            UpscreenShow("Up_Text", "upscreen", false);
            if (pick == 0)
            {
                TextShow("かいぶつセリフ", 0, true);
            }
            else
            {
                TextShow("かいぶつセリフ", 2, true);
            }
        }
    }

    //------------------データクラス------------------//
    [System.Serializable]
    public class St07Obj
    {
        public GameObject carpetclose;
        public GameObject carpetopen;
        public GameObject itembear;
        public GameObject kaibutsuchain;
    }

    [System.Serializable]
    public class St07UpObj
    {
        public GameObject itembear;
        public GameObject itemmagnet;
        public GameObject carpetunder;
        public GameObject carpetinbox;
        public GameObject itemrope;
        public GameObject canlid;
        public GameObject noteschedule;
        public GameObject scr01shelfhandle;
        public GameObject scr01shelfopen;
        public GameObject itembox;
        public GameObject boxlid;
        public GameObject inputtext;
        public GameObject notescheduleback;
        /// <summary>
        /// This is the upscreen fade tween; St07Obj.kaibutsuchain is the scene object that is
        /// hidden after the fade plays.
        /// </summary>
        public TweenAlpha kaibutsuchain;
    }

    [System.Serializable]
    public class St07ColObj
    {
    }

    [System.Serializable]
    public class St07TweenObj
    {
        public TweenPosition rope;
    }
}
