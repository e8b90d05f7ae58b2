/*
 * Stage manager built on GameManager that shows the move tool after the base start-up. Its other
 * overrides delegate to the base or do nothing, and GetDummy grants the duck item and opens its
 * upper-screen view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Manager00 : GameManager
{
	protected override IEnumerator Start()
	{
		yield return StartCoroutine(base.Start());
		ui.tool.move.obj.SetActive(true);
	}

	protected override void StageUpdate()
	{
	}
	protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
	{
		base.Gimmic(obj3d, obj2d);
	}

	public override void LocationEvent(int screen_num)
	{
	}

	public override void TapBtnAction(string text_gimmic = "")
	{
		base.TapBtnAction();
	}

	public override void BackBtnAction()
	{
		base.BackBtnAction();
	}

	public void GetDummy()
	{
		ItemGet("duck",false,true);
		UpscreenShow("duck", "upscreen", true);
	}
}
