/*
 * Three-digit answer field that responds only while the pencil is the selected item. Each OnBtn
 * advances one digit, wraps it at its sprite count, redraws it and compares the three digits with
 * the answer. On the first match it disables the digit colliders and fires okevent once.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class PrintLeftInput : MonoBehaviour {

    public Manager04 mana;

    [SerializeField] UnityEvent okevent = null;
    public List<SpriteController> nums = null;
    public List<Collider> numcols = null;

    List<int> pushes, answers;
    bool isclear;

    public PrintLeftInput() {
        pushes = new List<int>();
        pushes.Add(0);
        pushes.Add(0);
        pushes.Add(0);
        answers = new List<int>();
        answers.Add(1);
        answers.Add(2);
        answers.Add(0);
    }

    public void OnBtn(int num) {
        if (mana.item.item_state.Contains("small_item_pencil_u")) {
            AudioController.Play("print_pencil");
            pushes[num]++;
            // Wraps on equality: with 3 sprites, a digit at 2 becomes 3, equals the count and
            // returns to 0.
            if (pushes[num] == nums[num].sprite.Count) {
                pushes[num] = 0;
            }
            nums[num].ChangeNum(pushes[num]);
            NumCheck();
        }
    }

    void NumCheck() {
        if (!isclear) {
            if (MyExtention.ListEqual(pushes, answers)) {
                isclear = true;
                for(int i = 0; i < numcols.Count; i++) {
                    numcols[i].enabled = false;
                }
                okevent.Invoke();
            }
        }
    }
}
