/*
 * Runs a three-button combination: each press steps that button's value through its sprite count,
 * and once all three values equal answers, the button colliders are turned off and okevent fires.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class InputSt02 : MonoBehaviour
{

    [SerializeField]
    private UnityEvent okevent;

    public List<SpriteController> btns;

    public List<Collider> btncols;

    List<int> pushes = new List<int> { 0,0,0};

    List<int> answers = new List<int> { 2,0,6};

    bool isclear;


    public void OnBtn(int num)
    {
        AudioController.Play("lock_push_01");
        pushes[num]++;
        // Wraps at the sprite count, so a button with 10 sprites goes from 9 to 0.
        if(pushes[num]>=btns[num].sprite.Count)
        {
            pushes[num] = 0;
        }
        btns[num].ChangeNum(pushes[num]);
        BtnCheck();
    }

    void BtnCheck()
    {
        if(!isclear && MyExtention.ListEqual(pushes,answers))
        {
            isclear = true;
            for (int i = 0; i < btncols.Count; i++)
            {
                btncols[i].enabled = false;

            }
            okevent.Invoke();
        }
    }
}
