/*
 * Runs stage 2 on top of GameManager. Tapping three leaves clears them and enables the key's
 * collider; the key unlocks the shoe box, which then opens and closes on taps, and the desk drawer
 * behaves the same once InputAfter has run. Using the hat in OnKaibutsu sets clearcnt to 1, after
 * which the first back press plays the chain scene and the second stops the music and starts
 * StageClear. Item checks look for the item's name with a _u suffix in item_state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Manager02 : GameManager
{
    [Header("St02変数")]
    [SerializeField]
    St02Obj st02;

    [SerializeField]
    St02UpObj st02up;

    [SerializeField]
    St02ColObj st02col;

    [SerializeField]
    St02TweenObj st02tween;

    /// <summary>
    /// Counts cleared leaves; each leaf's collider is turned off when tapped, so one leaf counts
    /// once.
    /// </summary>
    int leafcnt;

    /// <summary>
    /// 0 until the hat is used, 1 before the chain scene, 2 before stage clear, 3 after it starts.
    /// </summary>
    int clearcnt;

    /// <summary>
    /// Set when the key is spent on the shoe box; from then on taps toggle shoeopen instead of
    /// asking for the key.
    /// </summary>
    bool isshoekey;

    /// <summary>
    /// Set at the end of IInputAfter; before that, desk taps open the input upscreen.
    /// </summary>
    bool isinput;

    [Serializable]
    public class St02Obj
    {
        public GameObject keykira;
        public GameObject kaibutsuchain;
    }

    [Serializable]
    public class St02UpObj
    {
        public GameObject itemkey;
        public GameObject shoeopen;
        public GameObject itemrainboots;
        public GameObject deskdrawer;
        public GameObject itemhat;
        public GameObject keykira;

        public TweenAlpha kaibutsuchain;
    }

    [Serializable]
    public class St02ColObj
    {
        public List<Collider> leafcols;
        public Collider keycol;
    }


    [Serializable]
    public class St02TweenObj
    {
        public List<TweenPosition> leafs;
    }

    protected override IEnumerator Start()
    {
        yield return StartCoroutine(base.Start());
        ui.tool.action.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);
        yield return new WaitForSeconds(0.01f);
        UpscreenShow("Up_Text","upscreen", false);
        TextShow("会話St02", 0);
    }
    protected override void StageUpdate()
    {

    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);
        // Prints the 2D object's name to the console whenever one is passed.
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

        // The else keeps one back press from advancing two steps: from 1 it goes to 2 and waits
        // for the next press.
        if (clearcnt == 1)
        {
            clearcnt++;
            UpscreenShow("Up_Scr05_Kaibutsu","upscreen", true);
            // The action tool is hidden for the chain scene and is not shown again here.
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
        // The chain fade starts 0.5 seconds into the upscreen, and its object is hidden 1.5
        // seconds later, after which the text upscreen replaces it.
        yield return new WaitForSeconds(0.5f);
        st02up.kaibutsuchain.PlayForward();
        yield return new WaitForSeconds(1.5f);
        st02.kaibutsuchain.SetActive(false);
        UpscreenShow("Up_Text","upscreen", false);
        TextShow("ステージ02セリフ", 4);
    }



    public void OnScr02Leaf()
    {
        UpscreenShow("Up_Scr02_Stairs_Ivy","upscreen", true);
    }

    public void OnUpLeaf()
    {
        UpscreenShow("Up_Scr02_FLoorLeaf","upscreen", true);
    }

    public void OnUpLeafUp(int num)
    {
        AudioController.Play("leaf_tap");
        st02col.leafcols[num].enabled = false;
        st02tween.leafs[num].PlayForward();
        leafcnt++;
        // Fires on the third leaf only: once leafs 0, 1 and 2 have each been tapped, leafcnt is 3
        // and the key can be tapped.
        if(leafcnt == 3)
        {
            st02col.keycol.enabled = true;
        }
    }

    public void OnItemKey()
    {
        ItemGet("small_item_key", false, true);
        st02.keykira.SetActive(false);
        st02up.keykira.SetActive(false);
        st02up.itemkey.SetActive(false);
        UpscreenShow("small_item_key","upscreen", false);
        TextShow("アイテムゲット時St02", 0);
    }

    public void OnUpShoeBox()
    {
        if(!isshoekey)
        {
            // Without the key's _u entry the box stays shut and plays a refusal sound.
            if (item.item_state.Contains("small_item_key_u"))
            {
                AudioController.Play("lock_open_01");
                ItemUse("small_item_key");
                TextClose();
                TextShow("共通セリフ", 20);
                isshoekey = true;
            }
            else
            {
                TextShow("共通セリフ", 8);
                AudioController.Play("not_open");
            }
        }
        else
        {
            // Each later tap flips shoeopen and plays the open or close sound that matches its new
            // state.
            st02up.shoeopen.SetActive(!st02up.shoeopen.activeSelf);
            if(st02up.shoeopen.activeSelf)
            {
                AudioController.Play("door_open_01");
            }
            else
            {
                AudioController.Play("door_close_01");
            }
        }
    }

    public void OnItemRainboots()
    {
        ItemGet("small_item_rainboots", false, true);
        st02up.itemrainboots.SetActive(false);
        UpscreenShow("small_item_rainboots","upscreen", false);
        TextShow("アイテムゲット時St02", 2);
    }

    public void OnUpItemRainboots()
    {
        UpscreenShow("Up_Rainboots","upscreen", true);
    }

    public void OnUpDeskClose()
    {
        if(!isinput)
        {
            UpscreenShow("Up_Scr06_Desk_Input","upscreen", true);
        }
        else
        {
            st02up.deskdrawer.SetActive(!st02up.deskdrawer.activeSelf);
            if(st02up.deskdrawer.activeSelf)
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
        // Paired with UpEventStop(false) at the end of IInputAfter, which waits 0.8 seconds, goes
        // back a screen, then waits 0.5 more before opening the drawer.
        UpEventStop(true);
        StartCoroutine(IInputAfter());
    }

    IEnumerator IInputAfter()
    {
        yield return new WaitForSeconds(0.8f);
        UpscreenBack();
        yield return new WaitForSeconds(0.5f);
        AudioController.Play("door_open_01");
        st02up.deskdrawer.SetActive(true);
        isinput = true;
        UpEventStop(false);
    }

    public void OnItemHat()
    {
        ItemGet("small_item_hat", false, true);
        st02up.itemhat.SetActive(false);
        UpscreenShow("small_item_hat","upscreen", false);
        TextShow("アイテムゲット時St02", 4);
    }

    public void OnKaibutsu()
    {
        if(item.item_state.Contains("small_item_hat_u"))
        {
            AudioController.PlayMusic("title");
            ui.tool.top.obj.SetActive(false);
            ItemUse("small_item_hat");
            UpscreenShow("Up_Text","upscreen", false);
            TextShow("ステージ02セリフ", 0);
            // Moves clearcnt to 1, so the next back press starts the chain scene.
            clearcnt++;
        }
        else
        {
            UpscreenShow("Up_Text","upscreen", false);
            TextShow("ステージ02セリフ", 10);
        }
    }
}
