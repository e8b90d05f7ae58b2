/*
 * Two-outcome version of the typed-answer check. answer_textA is searched before answer_textB, so
 * text listed in both raises only clearA. With no match, faild fires and the label is set back to
 * init_text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Gimmic_Keyboard_St07 : MonoBehaviour 
{

	public UILabel input_label;

	string input_text;

	public string init_text;
	public string[] answer_textA;
	public string[] answer_textB;

	[SerializeField]
	UnityEvent clearA;
	[SerializeField]
	UnityEvent clearB;

	[SerializeField]
	UnityEvent faild;

	public void InitInput()
	{
		// Only the label is cleared here; input_text keeps its last value until the next TextInput
		// call.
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
		for(int i = 0; i < answer_textA.Length; ++i)
		{
			if( input_text == answer_textA[i] && clearA != null )
			{ 
				clearA.Invoke();
				return;
			}
		}
		for(int i = 0; i < answer_textB.Length; ++i)
		{
			if( input_text == answer_textB[i] && clearB != null )
			{ 
				clearB.Invoke();
				return;
			}            
		}

		if ( faild != null )
		{
			faild.Invoke();
			input_label.text = init_text;
		}
	}
}
