/*
 * Two cabinet doors, each toggled between a closed-door object and an open object with the shelf
 * sound. Scr01ShelfInit closes both without sound.
 */
using UnityEngine;

public class Scr01Shelf : MonoBehaviour
{
	public GameObject topdoor;
	public GameObject topopen;
	public GameObject btmdoor;
	public GameObject btmopen;
	
	private bool istop;
	private bool isbtm;

	public void Scr01ShelfInit()
	{
		istop = false;
		topdoor.SetActive(true);
		topopen.SetActive(false);

		isbtm = false;
		// Either bottom object may be left unassigned; init skips whichever is missing.
		if(btmdoor!=null)
		{
			btmdoor.SetActive(true);
		}
		if(btmopen!=null)
		{
			btmopen.SetActive(false);
		}
	}

	public void OnTopShelfDoor()
	{
		if(!istop)
		{
			AudioController.Play("shelf");
			istop = true;
			topdoor.SetActive(false);
			topopen.SetActive(true);
		}
		else
		{
			AudioController.Play("shelf");
			istop = false;
			topdoor.SetActive(true);
			topopen.SetActive(false);
		}
	}
	public void OnBtmShelfDoor()
	{
		if(!isbtm)
		{
			AudioController.Play("shelf");
			isbtm = true;
			btmdoor.SetActive(false);
			btmopen.SetActive(true);
		}
		else
		{
			AudioController.Play("shelf");
			isbtm = false;
			btmdoor.SetActive(true);
			btmopen.SetActive(false);
		}
	}
}
