/*
 * Six-press sequence lock. OnBtn lights the pressed button, blocks all button colliders and
 * records the index; a coroutine unlights the button after 0.2 s and calls BtnCheck 0.2 s later.
 * BtnCheck turns input back on while fewer than six presses are stored. At six it either latches
 * isclear and fires okevent, or shows a message, clears the sequence and flashes every button
 * before input returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class InputSt06 : MonoBehaviour {

    public Manager06 mana;

    [SerializeField] UnityEvent okevent = null;
    public List<SpriteRenderer> btns = null;
    public List<Collider> btncols = null;

    List<int> pushes, answers;
    bool isclear;

    public InputSt06() {
        pushes = new List<int>();
        answers = new List<int>();
        answers.Add(0);
        answers.Add(2);
        answers.Add(1);
        answers.Add(2);
        answers.Add(0);
        answers.Add(1);
    }

    /// <summary>
    /// Empties the recorded presses but leaves isclear as it is.
    /// </summary>
    public void Init() {
        pushes.Clear();
    }

    public void OnBtn(int num) {
        mana.TextClose();
        AudioController.Play("lock_push_01");
        btns[num].enabled = true;
        // The colliders stay off until BtnCheck or INgAfter turns them back on, so no press can be
        // added while the 0.4 s feedback runs.
        for(int i = 0; i < btncols.Count; i++) {
            btncols[i].enabled = false;
        }
        pushes.Add(num);
        StartCoroutine(IBtnAfter(num));
    }

    IEnumerator IBtnAfter(int num) {
        yield return new WaitForSeconds(0.2f);
        btns[num].enabled = false;
        yield return new WaitForSeconds(0.2f);
        BtnCheck();
    }

    void BtnCheck() {
        if (!isclear) {
            if (pushes.Count == answers.Count) {
                if (MyExtention.ListEqual(pushes, answers)) {
                    isclear = true;
                    okevent.Invoke();
                } else {
                    mana.TextShow("共通セリフ", 4);
                    // Clearing here makes the next press start a fresh attempt, so the stored list
                    // never grows past six.
                    pushes.Clear();
                    mana.ui.tool.action.obj.SetActive(false);
                    for(int i = 0; i < btns.Count; i++) {
                        btns[i].enabled = true;
                    }
                    StartCoroutine(INgAfter());
                }
            } else {
                for (int i = 0; i < btncols.Count; i++) {
                    btncols[i].enabled = true;
                }
            }
        }
    }

    IEnumerator INgAfter() {
        yield return new WaitForSeconds(0.5f);
        for(int i = 0; i < btns.Count; i++) {
            btns[i].enabled = false;
        }
        yield return new WaitForSeconds(0.2f);
        for (int i = 0;i < btncols.Count; i++) {
            btncols[i].enabled = true;
        }
        mana.ui.tool.action.obj.SetActive(true);
    }

}
