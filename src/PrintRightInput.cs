/*
 * Mark-toggle puzzle that responds only while the pencil is selected: each OnBtn switches one mark
 * renderer on or off and rechecks the pattern.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class PrintRightInput : MonoBehaviour {

    public Manager04 mana;

    [SerializeField] UnityEvent okevent = null;
    public List<SpriteRenderer> marus = null;
    public List<Collider> starcols = null;

    bool isclear;

    public void OnBtn(int num) {
        if (mana.item.item_state.Contains("small_item_pencil_u")) {
            AudioController.Play("print_pencil");
            marus[num].enabled = !marus[num].enabled;
            NumCheck();
        }
    }

    void NumCheck() {
        if (!isclear) {
            // Solved when marks 0, 3 and 6 are on and marks 1, 2, 4 and 5 are off; entries after 6
            // are not checked, so the list needs at least seven. On success isclear latches, the
            // star colliders are disabled and okevent fires once.
            if (marus[0].enabled) {
                if (marus[3].enabled) {
                    if (marus[6].enabled) {
                        if (!marus[1].enabled) {
                            if (!marus[2].enabled) {
                                if (!marus[4].enabled) {
                                    if (!marus[5].enabled) {
                                        isclear = true;
                                        for (int i = 0; i < starcols.Count; i++) {
                                            starcols[i].enabled = false;
                                        }
                                        okevent.Invoke();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
