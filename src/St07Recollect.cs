/*
 * Drives a tap-paced memory sequence. RecollectStart fades in the base sprite and label layers,
 * then the first image and label, and only then enables the tap collider. Each OnRecollectBase
 * call raises recollectcnt and starts IRecollectAfter, which reads the new count to choose what
 * fades in next and then turns the collider back on. recolles needs five entries and reclabels
 * eleven. At count 11 everything fades out, the audio stops and finishevent is invoked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Plays the memory sequence. Each tap on recllecol hides one label and IRecollectAfter shows the
/// next, for 11 taps in total (0 through 10), then finishevent fires.
/// </summary>
public class St07Recollect : MonoBehaviour
{
    /// <summary>
    /// Invoked once at the end of the sequence, after recollectbase has been deactivated.
    /// </summary>
    [SerializeField] private UnityEvent finishevent;
    public GameObject recollectbase;
    /// <summary>
    /// The tap collider; it is active only while a label is waiting for a tap.
    /// </summary>
    public GameObject recllecol;
    public TweenAlpha recspritebase;
    public TweenAlpha reclabelbase;
    public TweenAlpha mozyaface1;
    public TweenAlpha mozyaface2;
    public TweenAlpha ribbon1;
    public TweenAlpha ribbon2;

    /// <summary>
    /// Indexed 0 to 4, so at least five entries are needed.
    /// </summary>
    public List<TweenAlpha> recolles;
    /// <summary>
    /// Indexed 0 to 10, one entry per step.
    /// </summary>
    public List<TweenAlpha> reclabels;

    /// <summary>
    /// Counts taps from 0 to 11. It is never reset, so taps after the eleventh fall to default and
    /// do nothing.
    /// </summary>
    int recollectcnt = 0;

    public void RecollectStart()
    {
        AudioController.Play("recollection");
        recollectbase.SetActive(true);
        // IRecollect takes 1.2 + 1.2 + 1.5 + 0.6 = 4.5 seconds before the first tap is possible.
        StartCoroutine(IRecollect());
    }
    System.Collections.IEnumerator IRecollect()
    {
        yield return new WaitForSeconds(1.2f);
        recspritebase.PlayForward();

        yield return new WaitForSeconds(1.2f);
        reclabelbase.PlayForward();

        yield return new WaitForSeconds(1.5f);
        recolles[0].PlayForward();
        reclabels[0].PlayForward();

        yield return new WaitForSeconds(0.6f);
        recllecol.SetActive(true);
    }

    public void OnRecollectBase()
    {
        // The collider is turned off on each tap so a second tap cannot advance two steps before
        // the next label appears. IRecollectAfter turns it back on.
        recllecol.SetActive(false);

        switch (recollectcnt)
        {
            case 0:
                //詳細記憶再生
                recolles[0].PlayReverse();
                reclabels[recollectcnt].PlayReverse();
                // The count is raised before IRecollectAfter starts, because that coroutine
                // chooses its step from the new value.
                recollectcnt++;
                StartCoroutine(IRecollectAfter());
                break;
            case 1:
                //詳細記憶再生
                reclabels[recollectcnt].PlayReverse();
                recollectcnt++;
                StartCoroutine(IRecollectAfter());
                break;
            case 2:
                //詳細記憶再生
                ribbon1.PlayForward();
                ribbon2.PlayForward();
                reclabels[recollectcnt].PlayReverse();
                recollectcnt++;
                StartCoroutine(IRecollectAfter());
                break;
            case 3:
                //詳細記憶再生
                reclabels[recollectcnt].PlayReverse();
                recollectcnt++;
                StartCoroutine(IRecollectAfter());
                break;
            case 4:
                //詳細記憶再生
                recolles[1].PlayReverse();
                reclabels[recollectcnt].PlayReverse();
                recollectcnt++;
                StartCoroutine(IRecollectAfter());
                break;
            case 5:
                //詳細記憶再生
                reclabels[recollectcnt].PlayReverse();
                recollectcnt++;
                StartCoroutine(IRecollectAfter());
                break;
            case 6:
                //詳細記憶再生
                recolles[2].PlayReverse();
                reclabels[recollectcnt].PlayReverse();
                recollectcnt++;
                StartCoroutine(IRecollectAfter());
                break;
            case 7:
                //詳細記憶再生
                reclabels[recollectcnt].PlayReverse();
                recollectcnt++;
                StartCoroutine(IRecollectAfter());
                break;
            case 8:
                //詳細記憶再生
                recolles[3].PlayReverse();
                reclabels[recollectcnt].PlayReverse();
                recollectcnt++;
                StartCoroutine(IRecollectAfter());
                break;
            case 9:
                //詳細記憶再生
                mozyaface1.PlayForward();
                mozyaface2.PlayForward();
                reclabels[recollectcnt].PlayReverse();
                recollectcnt++;
                StartCoroutine(IRecollectAfter());
                break;
            case 10:
                //詳細記憶再生
                mozyaface2.PlayReverse();
                recollectcnt++;
                StartCoroutine(IRecollectAfter());
                break;
            default:
                break;
        }
    }

    System.Collections.IEnumerator IRecollectAfter()
    {
        // The final step waits only 0.2 s. Every other step waits 1.2 s, then 0.6 s more before
        // the collider returns, so each tap is followed by 1.8 s without input.
        if (recollectcnt == 11)
        {
            yield return new WaitForSeconds(0.2f);
        }
        else
        {
            yield return new WaitForSeconds(1.2f);
        }

        switch (recollectcnt)
        {
            case 1:
                //次記憶表示
                recolles[1].PlayForward();
                reclabels[recollectcnt].PlayForward();
                yield return new WaitForSeconds(0.6f);
                recllecol.SetActive(true);
                break;
            case 2:
                //次記憶表示
                reclabels[recollectcnt].PlayForward();
                yield return new WaitForSeconds(0.6f);
                recllecol.SetActive(true);
                break;
            case 3:
                //次記憶表示
                reclabels[recollectcnt].PlayForward();
                yield return new WaitForSeconds(0.6f);
                recllecol.SetActive(true);
                break;
            case 4:
                //次記憶表示
                reclabels[recollectcnt].PlayForward();
                yield return new WaitForSeconds(0.6f);
                recllecol.SetActive(true);
                break;
            case 5:
                //次記憶表示
                recolles[2].PlayForward();
                reclabels[recollectcnt].PlayForward();
                yield return new WaitForSeconds(0.6f);
                recllecol.SetActive(true);
                break;
            case 6:
                //次記憶表示
                reclabels[recollectcnt].PlayForward();
                yield return new WaitForSeconds(0.6f);
                recllecol.SetActive(true);
                break;
            case 7:
                //次記憶表示
                recolles[3].PlayForward();
                reclabels[recollectcnt].PlayForward();
                yield return new WaitForSeconds(0.6f);
                recllecol.SetActive(true);
                break;
            case 8:
                //次記憶表示
                reclabels[recollectcnt].PlayForward();
                yield return new WaitForSeconds(0.6f);
                recllecol.SetActive(true);
                break;
            case 9:
                //次記憶表示
                recolles[4].PlayForward();
                reclabels[recollectcnt].PlayForward();
                yield return new WaitForSeconds(0.6f);
                recllecol.SetActive(true);
                break;
            case 10:
                //次記憶表示
                reclabels[recollectcnt].PlayForward();
                yield return new WaitForSeconds(0.6f);
                recllecol.SetActive(true);
                break;
            case 11:
                //次記憶表示
                recolles[4].PlayReverse();
                reclabels[10].PlayReverse();

                yield return new WaitForSeconds(0.8f);
                recspritebase.PlayReverse();
                reclabelbase.PlayReverse();

                yield return new WaitForSeconds(1.8f);
                // recollectbase must carry its own TweenAlpha for this fade.
                recollectbase.GetComponent<TweenAlpha>().PlayReverse();
                AudioController.Stop("recollection", 2f);

                yield return new WaitForSeconds(1.2f);
                recollectbase.SetActive(false);
                finishevent.Invoke();

                break;
        }
    }
}
