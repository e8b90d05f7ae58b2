using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base of the stage and ending managers: the tool UI, the item box, the up-screens with their back
/// history, the text window, the screen moves and the stage clear.
/// </summary>
public class GameManager : MonoBehaviour
{
    [Header("共通変数")]
    public UIObj ui;

    public ItemObj item;

    public UpScreenObj up_screen;

    public ScreenObj screen;

    public ClearObj clear;

    /// <summary>
    /// Set by Manager07 when the ending hides the banners.
    /// </summary>
    protected bool ads_limiter;

    [Serializable]
    public class UIObj
    {
        public ToolObj tool;
        public UI_Fade fade;
        /// <summary>
        /// The text window.
        /// </summary>
        public UILabel text;
    }

    [Serializable]
    public class ToolObj
    {
        public ToolPart top;
        public ToolPart action;
        public MoveToolPart move;
    }

    [Serializable]
    public class ToolPart
    {
        public GameObject obj;
    }

    [Serializable]
    public class MoveToolPart : ToolPart
    {
        public GameObject btn_center;
    }

    [Serializable]
    public class ItemObj
    {
        /// <summary>
        /// The item box, slot by slot; the selected item carries "_u".
        /// </summary>
        public List<string> item_state;
    }

    [Serializable]
    public class UpScreenObj
    {
        public bool isUp;
        /// <summary>
        /// The name of the up-screen shown.
        /// </summary>
        public string now;
        /// <summary>
        /// The up-screens that the back button returns through, the last one shown at the end.
        /// </summary>
        public List<string> back;
        public GameObject blocker;
    }

    [Serializable]
    public class ScreenObj
    {
        public int now;
        public GameObject blocker;
    }

    [Serializable]
    public class ClearObj
    {
        public IEnumerator ServerSend()
        {
            WWW www = new WWW(PublicMethod.StringBuild(ServerExamination.BaseURL, "clear.php?stage=",
                SceneManager.GetActiveScene().name, "&unique_id=", Crypt.Decrypt(PlayerPrefs.GetString("クッキー"))));
            yield return www;
        }

        public void StageSave()
        {
            PlayerPrefs.SetString(SceneManager.GetActiveScene().name + "クリア", "クリア");
        }
    }

    protected virtual IEnumerator Start()
    {
        ui.fade.Init();
        yield return StartCoroutine(ui.fade.FadeIn(1.0f));
    }

    void Update()
    {
        StageUpdate();
    }

    protected virtual void StageUpdate()
    {
    }

    protected virtual void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
    }

    //----------アイテム----------
    public void ItemGet(string name, bool isnew, bool isnotice = true)
    {
        if (!item.item_state.Contains(name) && !item.item_state.Contains(name + "_u"))
        {
            item.item_state.Add(name);
        }
    }

    public void ItemUse(string name)
    {
        item.item_state.Remove(name);
        item.item_state.Remove(name + "_u");
    }

    /// <summary>
    /// The item box's slot tap: selects the item in that slot, or deselects it when it is selected.
    /// </summary>
    public void OnItemBtn(int num)
    {
        if (num >= item.item_state.Count)
        {
            return;
        }
        bool isselected = item.item_state[num].EndsWith("_u");
        for (int i = 0; i < item.item_state.Count; i++)
        {
            if (item.item_state[i].EndsWith("_u"))
            {
                item.item_state[i] = item.item_state[i].Substring(0, item.item_state[i].Length - 2);
            }
        }
        if (!isselected)
        {
            item.item_state[num] += "_u";
        }
    }

    //----------アップスクリーン----------
    public void UpscreenShow(string name, string folder, bool isback = true)
    {
        up_screen.now = name;
        up_screen.isUp = true;
        if (isback)
        {
            up_screen.back.Add(name);
        }
    }

    public void UpscreenBack()
    {
        int last = up_screen.back.Count - 1;
        if (last >= 0 && up_screen.back[last] == up_screen.now)
        {
            up_screen.back.RemoveAt(last);
        }
        if (up_screen.back.Count > 0)
        {
            up_screen.now = up_screen.back[up_screen.back.Count - 1];
        }
        else
        {
            UpscreenClose(true);
        }
    }

    public void UpscreenClose(bool isall)
    {
        up_screen.now = string.Empty;
        up_screen.isUp = false;
        up_screen.back.Clear();
        TextClose();
    }

    public void UpEventStop(bool isstop)
    {
        up_screen.blocker.SetActive(isstop);
    }

    //----------テキスト----------
    /// <summary>
    /// Shows the line's sheet and number; the dialogue lines themselves are not in this repository.
    /// </summary>
    public void TextShow(string sheet, int num, bool isnext = false)
    {
        ui.text.text = sheet + " " + num;
    }

    public void TextClose()
    {
        ui.text.text = string.Empty;
    }

    //----------ボタン----------
    public virtual void BackBtnAction()
    {
        TextClose();
        UpscreenBack();
    }

    public virtual void TapBtnAction(string text_gimmic = "")
    {
        TextClose();
    }

    //----------画面移動----------
    public void LocationMove(string screen_name)
    {
        screen.now = int.Parse(screen_name.Substring("Screen_".Length));
        StartCoroutine(ILocationEvent(screen.now));
    }

    /// <summary>
    /// Runs LocationEvent one frame later, on the way between the two screens.
    /// </summary>
    IEnumerator ILocationEvent(int screen_num)
    {
        yield return null;
        LocationEvent(screen_num);
    }

    public virtual void LocationEvent(int screen_num)
    {
        ui.tool.move.btn_center.SetActive(false);
    }

    //----------クリア----------
    protected IEnumerator StageClear()
    {
        StartCoroutine(clear.ServerSend());
        clear.StageSave();
        yield return StartCoroutine(SceneMove("Title"));
    }

    protected IEnumerator SceneMove(string scene)
    {
        yield return StartCoroutine(ui.fade.FadeOut(1.0f));
        SceneManager.LoadScene(scene);
    }
}
