/*
 * Runs the normal-ending scene as a step counter. Start sets up the tools and shows the opening
 * line, and each BackBtnAction moves necnt through five steps of text, tweens and character swaps.
 * Steps 3 and 5 darken the screen and hand off to IBlackAfter, which reveals captions and then
 * shows blackbackbtn. OnBlackBackBtn counts those taps and feeds them back into IBlackAfter until
 * the fourth tap fades into the result panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NormalEndManager : GameManager
{
	public GameObject boynObj01;
	public GameObject girlnobj01;

	public GameObject boynobj02;
	public GameObject girlnobj02;
	public GameObject neobj;

	public TweenAlpha black;
	public TweenAlpha moya;

	public TweenAlpha label01;
	public TweenAlpha label02;
	public TweenAlpha label03;
	public TweenAlpha label04;
	public TweenAlpha label05;
	public GameObject blackbackbtn;

	public GameObject result;
	/// <summary>
	/// Start moves this from 0 to 1, and each matching BackBtnAction branch moves it one further,
	/// so from 6 on back presses only run the base action.
	/// </summary>
	int necnt;
	/// <summary>
	/// Counts taps on blackbackbtn: values 1 to 3 replay IBlackAfter with that stage, and 4 ends
	/// the sequence.
	/// </summary>
	int bbbtn;
	string line_url;

	protected override IEnumerator Start()
	{
		yield return StartCoroutine(base.Start());
		line_url = "http://friends.example/invite01";

		ui.tool.top.obj.SetActive(false);
		ui.tool.action.obj.SetActive(true);
		ui.tool.move.obj.SetActive(false);

		yield return new WaitForSeconds(0.01f);
		necnt++;
		UpscreenShow("Up_Text", "upscreen", false);
		TextShow("ノーマルエンドセリフ", 0, true);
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

		if(necnt == 1)
		{
			necnt ++;
			ui.tool.move.obj.SetActive(false);
			UpscreenShow("Up_Text", "upscreen", false);
			TextShow("ノーマルエンドセリフ", 8, true);
			boynObj01.GetComponent<TweenAlpha>().PlayForward();
			girlnobj01.GetComponent<TweenAlpha>().PlayForward();
			boynobj02.SetActive(true);
			girlnobj02.SetActive(true);
		}
		else if(necnt == 2)
		{
			necnt ++;
			ui.tool.move.obj.SetActive(false);
			boynobj02.GetComponent<TweenAlpha>().PlayReverse();
			StartCoroutine(IGirlTalkEvent());
		}
		else if(necnt == 3)
		{
			necnt ++;
			ui.tool.move.obj.SetActive(false);
			black.PlayForward();
			StartCoroutine(IBlackAfter(0));
		}
		else if(necnt == 4)
		{
			necnt ++;
			ui.tool.move.obj.SetActive(false);
			UpscreenShow("Up_Text", "upscreen", false);
			TextShow("ノーマルエンドセリフ", 23, true);
			moya.PlayForward();
		}
		else if(necnt == 5)
		{
			necnt ++;
			ui.tool.move.obj.SetActive(false);
			black.PlayForward();
			StartCoroutine(IBlackAfter(4));
		}
	}

	IEnumerator IGirlTalkEvent()
	{
		yield return new WaitForSeconds(1.5f);
		UpscreenShow("Up_Text", "upscreen", false);
		TextShow("ノーマルエンドセリフ", 13, true);
	}

	/// <summary>
	/// num selects the caption stage: 0 follows the first blackout, 1 to 3 come from taps, and 4
	/// follows the second blackout.
	/// </summary>
	IEnumerator IBlackAfter(int num)
	{
		if(num == 0)
		{
			yield return new WaitForSeconds(2.2f);
			girlnobj02.SetActive(false);
			label01.PlayForward();
		}
		else if(num == 1)
		{
			label01.PlayReverse();
			yield return new WaitForSeconds(1.0f);
			label02.PlayForward();
		}
		else if(num == 2)
		{
			label02.PlayReverse();
			yield return new WaitForSeconds(1.0f);
			label03.PlayForward();
		}
		else if(num == 3)
		{
			label03.PlayReverse();
			yield return new WaitForSeconds(1.5f);
			black.PlayReverse();
			AudioController.StopMusic(1.5f);
		}
		else if(num == 4)
		{
			yield return new WaitForSeconds(3.2f);
			label04.PlayForward();
			yield return new WaitForSeconds(1.5f);
			label05.PlayForward();
			yield return new WaitForSeconds(1.0f);
		}

		// Every stage except 3 ends by showing blackbackbtn after 1.2 s. Stage 3 instead restarts
		// the background audio and shows more text, handing control back to BackBtnAction.
		if(num != 3)
		{
			yield return new WaitForSeconds(1.2f);
			blackbackbtn.SetActive(true);
		}
		else
		{
			yield return new WaitForSeconds(2.0f);
			AudioController.PlayMusic("bgm");
			AudioController.Play("bgm_insects");
			UpscreenShow("Up_Text", "upscreen", false);
			TextShow("ノーマルエンドセリフ", 16, true);
		}
	}

	public void OnBlackBackBtn()
	{
		AudioController.Play("up");
		bbbtn++;
		blackbackbtn.SetActive(false);
		// For example, stage 0 shows the button, and taps set bbbtn to 1, 2 and 3, running those
		// stages. Steps 4 and 5 then lead to stage 4, whose tap makes bbbtn 4 and ends in the
		// result.
		if(bbbtn != 4)
		{
			StartCoroutine(IBlackAfter(bbbtn));
		}
		else
		{
			label04.PlayReverse();
			label05.duration = 1.0f;
			label05.PlayReverse();
			
			StartCoroutine(IResult());
		}
	}

	/// <summary>
	/// Fades out over 2 s and swaps the black layer for the result panel while hidden, then fades
	/// back in over 3 s.
	/// </summary>
	IEnumerator IResult()
	{
		yield return StartCoroutine(ui.fade.FadeOut(2.0f));
		black.gameObject.SetActive(false);
		result.SetActive(true);
		neobj.SetActive(true);
		yield return StartCoroutine(ui.fade.FadeIn(3.0f));
	}

	public void OnLineFriends()
	{
		Application.OpenURL(line_url);
	}
}
