/*
 * Checks typed text against a list of accepted answers. TextInput stores the text with trailing
 * newlines and half- or full-width spaces removed, and TextCheck compares it exactly. The first
 * match raises clear; otherwise faild fires and the label, stored text and input field are
 * emptied.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Gimmic_Keyboard : MonoBehaviour 
{
	public UILabel input_label;

	string input_text;

	public string init_text;
	public string[] answer_text;

	[SerializeField]
	UnityEvent clear;

	[SerializeField]
	UnityEvent faild;

	public UIInput input;

	public void InitInput()
	{
		input_label.text = string.Empty;
		input_text = string.Empty;
		input.value = string.Empty;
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
		for(int i = 0; i < answer_text.Length; ++i)
		{
			// A match only counts while clear is assigned; with clear null, every input falls
			// through to the failure branch.
			if( input_text == answer_text[i] && clear != null )
			{ 
				clear.Invoke();
				return;
			}            
		}

		if ( faild != null )
		{
			faild.Invoke();
			input_label.text = init_text;
			input_label.text = string.Empty;
			input_text = string.Empty;
			input.value = string.Empty;
		}
	}
}
