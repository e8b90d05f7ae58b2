/*
 * Runs the true-ending scene as a step counter. Start sets up the tools and shows the opening
 * line, and each BackBtnAction moves tecnt through six steps. Later steps start coroutines that
 * wait, fade the screen or swap characters before showing the next block of the ending script. The
 * last step, ILastBack, ends by opening the result panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TrueEndManager : GameManager
{
	public GameObject boytObj01;
	public GameObject girltobj01;

	public GameObject boytobj02;
	public GameObject girltobj02;
	public GameObject boytobj03;
	public GameObject boytobj04;
	public GameObject truemask;

	public TweenAlpha black;
	public TweenAlpha moya;

	public GameObject result;
	public GameObject uiblocker;

	/// <summary>
	/// Start sets this to 1 and each BackBtnAction branch advances it; from 7 on, back presses only
	/// run the base action.
	/// </summary>
	int tecnt;
	string line_url;

	protected override IEnumerator Start()
	{
		yield return StartCoroutine(base.Start());
		line_url = "http://friends.example/invite01";

		ui.tool.top.obj.SetActive(false);
		ui.tool.action.obj.SetActive(true);
		ui.tool.move.obj.SetActive(false);

		yield return new WaitForSeconds(0.01f);
		tecnt++;
		UpscreenShow("Up_Text", "upscreen", false);
		TextShow("トゥルーエンドセリフ", 0, true);
		AudioController.PlayMusic("end");
	}

	protected override void StageUpdate() { }

	protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
	{
		base.Gimmic(obj3d, obj2d);
	}

	public override void LocationEvent(int screen_num)
	{
		base.LocationEvent(screen_num);
	}

	public override void TapBtnAction(string text_gimmic = "")
	{
		base.TapBtnAction(text_gimmic);
	}

	public override void BackBtnAction()
	{
		base.BackBtnAction();

		// Every branch hides the move tool. Across the steps, text indexes 0, 14, 18, 25, 31 and
		// 36 appear in that order.
		if(tecnt == 1)
		{
			tecnt ++;
			ui.tool.move.obj.SetActive(false);
			UpscreenShow("Up_Text", "upscreen", false);
			TextShow("トゥルーエンドセリフ", 14, true);
			boytObj01.GetComponent<TweenAlpha>().PlayForward();
			girltobj01.GetComponent<TweenAlpha>().PlayForward();
			boytobj02.SetActive(true);
			girltobj02.SetActive(true);
		}
		else if(tecnt == 2)
		{
			tecnt ++;
			ui.tool.move.obj.SetActive(false);
			StartCoroutine(IGirlTalk());
		}
		else if(tecnt == 3)
		{
			tecnt ++;
			ui.tool.move.obj.SetActive(false);
			StartCoroutine(IGirlTalk2());
		}
		else if(tecnt == 4)
		{
			tecnt ++;
			ui.tool.move.obj.SetActive(false);
			StartCoroutine(ITrueBackMove());
		}
		else if(tecnt == 5)
		{
			tecnt ++;
			ui.tool.move.obj.SetActive(false);
			StartCoroutine(IGirlNoneTime());
		}
		else if(tecnt == 6)
		{
			tecnt ++;
			ui.tool.move.obj.SetActive(false);
			StartCoroutine(ILastBack());
		}
	}

	IEnumerator IGirlTalk()
	{
		yield return new WaitForSeconds(1.0f);
		UpscreenShow("Up_Text", "upscreen", false);
		TextShow("トゥルーエンドセリフ", 18, true);
	}

	IEnumerator IGirlTalk2()
	{
		yield return new WaitForSeconds(1.0f);
		UpscreenShow("Up_Text", "upscreen", false);
		TextShow("トゥルーエンドセリフ", 25, true);
	}

	IEnumerator IGirlNoneTime()
	{
		yield return new WaitForSeconds(1.0f);
		UpscreenShow("Up_Text", "upscreen", false);
		TextShow("トゥルーエンドセリフ", 36, true);
	}
	/// <summary>
	/// The backdrop changes while the screen is faded out, so the swap is not seen before fading
	/// back in.
	/// </summary>
	IEnumerator ITrueBackMove()
	{
		yield return StartCoroutine(ui.fade.FadeOut(2.0f));
		boytobj02.GetComponent<TweenAlpha>().PlayReverse();
		moya.PlayForward();
		yield return new WaitForSeconds(1.0f);
		yield return StartCoroutine(ui.fade.FadeIn(2.0f));
		yield return new WaitForSeconds(1.0f);
		UpscreenShow("Up_Text", "upscreen", false);
		TextShow("トゥルーエンドセリフ", 31, true);
	}

	/// <summary>
	/// While the screen is black it hides the extra characters and shows truemask. After fading in,
	/// it brings the boy back and steps through two more poses before the result appears.
	/// </summary>
	IEnumerator ILastBack()
	{
		yield return StartCoroutine(ui.fade.FadeOut(2.0f));
		girltobj02.SetActive(false);
		boytobj02.SetActive(false);
		boytObj01.GetComponent<TweenAlpha>().PlayReverse();
		truemask.SetActive(true);
		moya.PlayReverse();
		yield return new WaitForSeconds(1.5f);
		yield return StartCoroutine(ui.fade.FadeIn(2.0f));
		yield return new WaitForSeconds(2.0f);
		boytObj01.GetComponent<TweenAlpha>().PlayForward();
		boytobj03.SetActive(true);
		yield return new WaitForSeconds(2.5f);
		boytobj03.GetComponent<TweenAlpha>().PlayReverse();
		boytobj04.SetActive(true);
		yield return new WaitForSeconds(3.0f);
		result.SetActive(true);
		// uiblocker stays active for 1.5 s as the result panel appears, then is hidden.
		uiblocker.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		uiblocker.SetActive(false);
	}

	public void OnLineFriends()
	{
		Application.OpenURL(line_url);
	}
}
