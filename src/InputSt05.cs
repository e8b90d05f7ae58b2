/*
 * Four-dial combination lock. Each OnBtn call advances one dial's counter, wraps it at that dial's
 * sprite count, redraws the dial and compares all four counters with the fixed answer. On the
 * first match it disables every button collider, latches isclear and fires okevent, so the event
 * runs once.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class InputSt05 : MonoBehaviour {

    [SerializeField] UnityEvent okevent = null;
    public List<SpriteController> btnnums = null;
    public List<Collider> btncols = null;

    /// <summary>
    /// pushes holds the current digit of each dial, in the same order as btnnums.
    /// </summary>
    List<int> pushes, answers;
    bool isclear;

    public InputSt05() {
        pushes = new List<int>();
        pushes.Add(0);
        pushes.Add(0);
        pushes.Add(0);
        pushes.Add(0);
        answers = new List<int>();
        answers.Add(9);
        answers.Add(4);
        answers.Add(7);
        answers.Add(6);
    }

    public void OnBtn(int num) {
        AudioController.Play("lock_push_01");
        pushes[num]++;
        // With 10 sprites, a counter at 9 becomes 10, meets the count and wraps to 0.
        if (pushes[num] >= btnnums[num].sprite.Count) {
            pushes[num] = 0;
        }
        btnnums[num].ChangeNum(pushes[num]);
        NumCheck();
    }

    void NumCheck() {
        if (!isclear) {
            if (MyExtention.ListEqual(pushes,answers)) {
                for(int i = 0; i < btncols.Count; i++) {
                    btncols[i].enabled = false;
                }
                isclear = true;
                okevent.Invoke();
            }
        }
    }
}
