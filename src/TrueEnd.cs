/*
 * Plays the true-ending slides. After a fade, three frames are shown in turn, each advanced by
 * tapping btn, and edcnt selects both the tap handling and what IFrameChange does after its 2 s
 * wait. The third tap fades out and loads the Result scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TrueEnd : MonoBehaviour
{
	public GameObject btn;
	public List<TweenAlpha> frames = new List<TweenAlpha>();
	public TweenAlpha fade;
	public TweenAlpha art;
	int edcnt;
	void Start()
	{
		fade.PlayForward();
		StartCoroutine(IFadeAfterEvent());
	}
	IEnumerator IFadeAfterEvent()
	{
		yield return new WaitForSeconds(3.2f);
		frames[0].PlayForward();
		yield return new WaitForSeconds(2.0f);
		btn.SetActive(true);
	}

	/// <summary>
	/// btn is hidden on each tap, so a step cannot start again while its coroutine runs.
	/// </summary>
	public void OnTapBtn()
	{
		switch ( edcnt )
		{
			case 0:
			btn.SetActive(false);
			frames[0].PlayReverse();
			fade.duration = 1.0f;
			fade.PlayReverse();
			StartCoroutine(IFrameChange());
			break;
			case 1:
			btn.SetActive(false);
			frames[1].PlayReverse();
			StartCoroutine(IFrameChange());
			break;
			case 2:
			btn.SetActive(false);
			frames[2].PlayReverse();
			fade.duration = 3.0f;
			fade.PlayReverse();
			StartCoroutine(IFrameChange());
			break;
		}
	}
	IEnumerator IFrameChange()
	{
		yield return new WaitForSeconds(2.0f);
		switch ( edcnt )
		{
			case 0:
			art.PlayForward();
			yield return new WaitForSeconds(2.0f);
			art.PlayReverse();
			yield return new WaitForSeconds(2.0f);
			fade.PlayForward();
			yield return new WaitForSeconds(1.0f);
			frames[1].PlayForward();
			// edcnt rises only here and in case 1, before btn reappears, so OnTapBtn and
			// IFrameChange read the same value within a step.
			edcnt ++;
			yield return new WaitForSeconds(2.0f);
			btn.SetActive(true);
			break;
			case 1:
			frames[2].PlayForward();
			yield return new WaitForSeconds(2.0f);
			edcnt ++;
			btn.SetActive(true);
			break;
			case 2:
			yield return new WaitForSeconds(2.0f);
			SceneManager.LoadScene ("Result");
			break;
		}
	}
}
