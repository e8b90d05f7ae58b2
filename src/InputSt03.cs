/*
 * Drives a keypad whose digit presses are recorded only after BatteryIn has been called; the OK
 * button then compares the recorded sequence with answers and fires okevent on a match. Digit, on,
 * off and cancel presses light a sprite and disable every collider; a coroutine unlights it after
 * 0.2 seconds and re-enables the colliders, after a further 0.2 seconds except for cancel. A wrong
 * sequence shows a line, clears the entry and flashes every sprite for 0.8 seconds, while OK
 * before BatteryIn shows a different line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class InputSt03 : MonoBehaviour
{
    public Manager03 mana;

    [SerializeField]
    private UnityEvent okevent;

    public List<SpriteRenderer> btns;

    public List<Collider> btncols;

    /// <summary>
    /// Sequence of pressed indexes, grown by OnBtn with no length limit; ListEqual compares it with
    /// answers only when OK is pressed.
    /// </summary>
    List<int> pushes = new List<int>() ;

    List<int> answers = new List<int> { 7,4,6};

    bool isclear;

    /// <summary>
    /// Set by BatteryIn; until then presses still light up but are not recorded, and cancel does
    /// not clear.
    /// </summary>
    bool isbtn;

    public void BatteryIn()
    {
        isbtn = true;
    }

    public void OnOnBtn()
    {
        AudioController.Play("register_button_push");
        // Index 11 is lit by this handler, 12 by the off handler, 13 by cancel and 14 by OK, while
        // digit presses light the sprite at num.
        btns[11].enabled = true;
        for (int i = 0; i < btncols.Count; i++)
        {
            btncols[i].enabled = false;

        }
        StartCoroutine(IOnAfter());
    }

    IEnumerator IOnAfter()
    {
        yield return new WaitForSeconds(0.2f);
        btns[11].enabled = false;
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < btncols.Count; i++)
        {
            btncols[i].enabled = true;

        }
    }

    public void OnOffbtn()
    {
        AudioController.Play("register_button_push");
        btns[12].enabled = true;
        for (int i = 0; i < btncols.Count; i++)
        {
            btncols[i].enabled = false;

        }
        StartCoroutine(IOffAfter());
    }

    IEnumerator IOffAfter()
    {
        yield return new WaitForSeconds(0.2f);
        btns[12].enabled = false;
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < btncols.Count; i++)
        {
            btncols[i].enabled = true;

        }
    }


    public void OnBtnCancel()
    {
        AudioController.Play("register_button_push");
        if(isbtn)
        {
            pushes.Clear();
        }
        btns[13].enabled = true;
        for (int i = 0; i < btncols.Count; i++)
        {
            btncols[i].enabled = false;

        }
        StartCoroutine(ICancelBtn());
    }

    IEnumerator ICancelBtn()
    {
        yield return new WaitForSeconds(0.2f);
        btns[13].enabled = false;
        for (int i = 0; i < btncols.Count; i++)
        {
            btncols[i].enabled = true;

        }
    }

    public void OnBtn(int num)
    {
        mana.TextClose();
        AudioController.Play("register_button_push");
        btns[num].enabled = true;
        for (int i = 0; i < btncols.Count; i++)
        {
            btncols[i].enabled = false;

        }
        if(isbtn)
        {
            pushes.Add(num);
        }

        StartCoroutine(IBtnAfter(num));

    }

    IEnumerator IBtnAfter(int num)
    {
        yield return new WaitForSeconds(0.2f);
        btns[num].enabled = false;
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < btncols.Count; i++)
        {
            btncols[i].enabled = true;

        }
    }

    public void OnOkBtn()
    {
        mana.TextClose();
        AudioController.Play("register_button_push");
        // The check runs after IOkBtnAfter's two 0.2-second waits, once the highlight is off
        // again.
        btns[14].enabled = true;
        StartCoroutine(IOkBtnAfter());
    }

    IEnumerator IOkBtnAfter()
    {
        yield return new WaitForSeconds(0.2f);
        btns[14].enabled = false;
        yield return new WaitForSeconds(0.2f);
        BtnCheck();

    }

    void BtnCheck()
    {
        
        if (!isclear && isbtn)
        {
            if (MyExtention.ListEqual(pushes, answers))
            {
                isclear = true;
                okevent.Invoke();
            }
            else
            {
                mana.TextShow("共通セリフ", 4);
                pushes.Clear();
                // Lights every sprite, 11 to 14 included, as the failure flash; INGAction turns
                // them all off after 0.8 seconds.
                for (int i = 0; i < btns.Count; i++)
                {
                    btns[i].enabled = true;

                }
                StartCoroutine(INGAction());
            }
        }
        else if(!isclear)
        {
            mana.TextShow("ステージ03セリフ", 17);
        }
    }

    IEnumerator INGAction()
    {
        yield return new WaitForSeconds(0.8f);
          for (int i = 0; i < btns.Count; i++)
        {
            btns[i].enabled = false;
        }
        for (int i = 0; i < btncols.Count; i++)
        {
            btncols[i].enabled = true;
        }

    }
}
