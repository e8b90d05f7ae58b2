/*
 * Final results scene. Awake sets the fade to run from black to clear. Start stores a flag in
 * PlayerPrefs if it is missing, fades in, then reveals the faces, the characters and the continue
 * control in turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Result : MonoBehaviour
{
	public UI_Fade fade;
	public GameObject cont;
	public TweenAlpha boku;
	public TweenAlpha mama;
	public TweenAlpha bokukao1;
	public TweenAlpha bokukao2;
	string line_url;

	void Awake()
	{
		fade.Init();
		fade.i_fade.color = Color.black;
		fade.i_fade.start_color = Color.black;
		fade.i_fade.end_color = new Color(0.0f,0.0f,0.0f,0.0f);
	}
	IEnumerator Start()
	{
		if(!PlayerPrefs.HasKey("全Stクリア"))
		{
			PlayerPrefs.SetString("全Stクリア", "クリア");
		}
		line_url = "http://friends.example/invite02";
		yield return StartCoroutine(fade.FadeIn(3.0f));
		AudioController.Play("ed");
		yield return new WaitForSeconds(1.0f);
		bokukao1.PlayForward();
		bokukao2.PlayForward();
		yield return new WaitForSeconds(2.0f);
		boku.PlayForward();
		mama.PlayForward();
		yield return new WaitForSeconds(2.0f);
		cont.GetComponent<TweenAlpha>().PlayForward();
		yield return new WaitForSeconds(1.2f);
		cont.GetComponent<Collider2D>().enabled = false;
	}

	public void OnHome()
	{
		cont.GetComponent<Collider2D>().enabled = true;
		StartCoroutine(IGoTitle());
	}

	public void OnLineFriends()
	{
		Application.OpenURL(line_url);
	}

	/// <summary>
	/// Fades out and stops the ending sound over the same 2 s, waits for both to finish, then loads
	/// the Title scene.
	/// </summary>
	IEnumerator IGoTitle()
	{
		yield return StartCoroutine(fade.FadeOut(2.0f));
		AudioController.Stop("ed",2.0f);
		yield return new WaitForSeconds(2.0f);
		SceneManager.LoadScene("Title");
	}
}
