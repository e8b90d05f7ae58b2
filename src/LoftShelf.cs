/*
 * Three independent drawers (top, left and right). Each handler toggles its own drawer, playing
 * the drawer sound and showing or hiding the matching open-state object. LoftShelfInit closes all
 * three without sound.
 */
using UnityEngine;

public class LoftShelf : MonoBehaviour
{
	public GameObject shelftopopen;
	public GameObject shelfleftopen;
	public GameObject shelfrightopen;
	
	/// <summary>
	/// Each flag records whether its drawer was last opened through this class; toggling reads the
	/// flag, not the object's active state.
	/// </summary>
	private bool istop;
	private bool isleft;
	private bool isright;

	public void LoftShelfInit()
	{
		istop = false;
		shelftopopen.SetActive(false);

		isleft = false;
		shelfleftopen.SetActive(false);

		isright = false;
		shelfrightopen.SetActive(false);
	}

	public void OnTopShelf()
	{
		if(!istop)
		{
			AudioController.Play("drawer");
			istop = true;
			shelftopopen.SetActive(true);
		}
		else
		{
			AudioController.Play("drawer");
			istop = false;
			shelftopopen.SetActive(false);
		}
	}

	public void OnLeftShelf()
	{
		if(!isleft)
		{
			AudioController.Play("drawer");
			isleft = true;
			shelfleftopen.SetActive(true);
		}
		else
		{
			AudioController.Play("drawer");
			isleft = false;
			shelfleftopen.SetActive(false);
		}
	}
	public void OnRightShelf()
	{
		if(!isright)
		{
			AudioController.Play("drawer");
			isright = true;
			shelfrightopen.SetActive(true);
		}
		else
		{
			AudioController.Play("drawer");
			isright = false;
			shelfrightopen.SetActive(false);
		}
	}
}
