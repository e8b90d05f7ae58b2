using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one of its sprites by number, as the dials and battery slots do.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class SpriteController : MonoBehaviour
{
    public List<Sprite> sprite;

    public void ChangeNum(int num)
    {
        GetComponent<SpriteRenderer>().sprite = sprite[num];
    }
}
