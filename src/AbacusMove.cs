/*
 * Cycles three rods of objects: each tap handler hides the rod's shown object, advances that rod's
 * index and shows the next one, wrapping to the first after the last.
 */
using System.Collections.Generic;
using UnityEngine;

public class AbacusMove : MonoBehaviour
{

    public List<GameObject> rod1;

    public List<GameObject> rod2;

    public List<GameObject> rod3;


    /// <summary>
    /// Index of the shown object for rod1, rod2 and rod3, in that order; each starts at 0.
    /// </summary>
    List<int> rods = new List<int> { 0, 0, 0 };

    public void OnRod1()
    {
        AudioController.Play("tap_move_02");
        rod1[rods[0]].SetActive(false);
        rods[0]++;
        // With 4 objects the index runs 0, 1, 2, 3 and then back to 0.
        if (rods[0] == rod1.Count)
        {
            rods[0] = 0;
        }
        rod1[rods[0]].SetActive(true);
    }

    public void OnRod2()
    {
        AudioController.Play("tap_move_02");
        rod2[rods[1]].SetActive(false);
        rods[1]++;
        if (rods[1] == rod2.Count)
        {
            rods[1] = 0;
        }
        rod2[rods[1]].SetActive(true);
    }

    public void OnRod3()
    {
        AudioController.Play("tap_move_02");
        rod3[rods[2]].SetActive(false);
        rods[2]++;
        if (rods[2] == rod3.Count)
        {
            rods[2] = 0;
        }
        rod3[rods[2]].SetActive(true);
    }
}
