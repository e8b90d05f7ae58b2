/*
 * Button-sequence lock. Each OnBtn records the pressed index, flashes its sprite and disables
 * every collider; about 0.3 s later BtnCheck compares the sequence once it has as many presses as
 * the answer. The right order raises okevent once; a wrong one shows a shared message, lights
 * every button briefly and starts the sequence over.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;

public class InputSt01 : MonoBehaviour
{
	public Manager01 mana;

	[SerializeField]
	UnityEvent okevent;
	public List<SpriteRenderer> btns;
	public List<Collider> btncol;

	List<int> pushes;

	private List<int> answers;

	bool isclear;

	/// <summary>
	/// The required order is button 1, then 3, 2 and 0, so a check happens on every fourth press.
	/// </summary>
	public InputSt01()
	{
		pushes = new List<int> ();
		answers = new List<int> ();
		answers.Add (1);
		answers.Add (3);
		answers.Add (2);
		answers.Add (0);
	}
	public void OnInit()
	{
		pushes.Clear ();
	}

	public void OnBtn(int num)
	{
		AudioController.Play("lock_push_01");
		pushes.Add(num);
		btns[num].enabled = true;
		for(int i = 0; i < btncol.Count; i++)
		{
			btncol[i].enabled = false;
		}
		StartCoroutine(IBtnChange(num));
	}

	IEnumerator IBtnChange(int num)
	{
		yield return new WaitForSeconds(0.1f);
		btns[num].enabled = false;
		yield return new WaitForSeconds(0.2f);

		BtnCheck();
	}

	private void BtnCheck()
	{
		// Once cleared, nothing here re-enables the colliders, so the buttons stay unclickable.
		if(!isclear)
		{
			if (pushes.Count == answers.Count) 
			{
				if(MyExtention.ListEqual(pushes, answers))
				{
					isclear = true;
					okevent.Invoke();
				}
				else
				{
					mana.TextShow("共通セリフ", 4, true);
					pushes.Clear();
					for(int i = 0; i < btns.Count; i++)
					{
						btns[i].enabled = true;
					}
					StartCoroutine(INgAfter());
				}
			}
			else
			{
				// With fewer presses than the answer, input is simply re-enabled for the next
				// press.
				for(int i = 0; i < btncol.Count; i++)
				{
					btncol[i].enabled = true;
				}
			}
		}
	}

	IEnumerator INgAfter()
	{
		yield return new WaitForSeconds(0.3f);
		for(int i = 0; i < btns.Count; i++)
		{
			btns[i].enabled = false;
		}
		yield return new WaitForSeconds(0.1f);
		for(int i = 0; i < btncol.Count; i++)
		{
			btncol[i].enabled = true;
		}
	}
}
