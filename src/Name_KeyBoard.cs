/*
 * Captures a player name. TextInput stores the typed text trimmed of trailing newlines and spaces,
 * and TextCheck saves it to PlayerPrefs under a fixed key before raising Ok.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Name_KeyBoard : MonoBehaviour 
{
	public UILabel input_label;

	string input_text;

	public string init_text;

	[SerializeField]
	UnityEvent Ok;

	public void InitInput()
	{
		input_label.text = string.Empty;
	}

	public void TextInput( string text )
	{
		if ( text != null )
		{
			input_text = text.TrimEnd( '\n', ' ', '　' );
		}
	}
	public void TextCheck()
	{    
		if ( input_text != null )
		{
			input_text = input_text.TrimEnd( '\n', ' ', '　' );
		}

		// When no text was typed, or it is empty after trimming, "名無し" is stored.
		if(!string.IsNullOrEmpty(input_text))
		{
			PlayerPrefs.SetString("キャラ名", input_text);
		}
		else
		{
			PlayerPrefs.SetString("キャラ名", "名無し");
		}


		// Ok fires after the name is saved, so its listeners can read the stored value.
		if ( Ok != null )
		{
			Ok.Invoke();
			return;
		}
	}
}
