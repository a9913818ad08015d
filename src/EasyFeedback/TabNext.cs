/*
 * Lets Tab move focus from this input field to Next and Shift+Tab move it to Previous. It checks
 * every frame, but only while this field has focus; leaving a target empty turns that direction
 * off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EasyFeedback
{
	public class TabNext : MonoBehaviour
	{
		public InputField Next;
		public InputField Previous;

		void Update()
		{
			if (Next != null && GetComponent<InputField>().isFocused
				&& !Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift) && Input.GetKeyDown(KeyCode.Tab))
			{
				GetComponent<InputField>().DeactivateInputField();
				Next.Select();
				Next.ActivateInputField();
			}
			else if (Previous != null && GetComponent<InputField>().isFocused)
			{
				if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
				{
					if (Input.GetKeyDown(KeyCode.Tab))
					{
						GetComponent<InputField>().DeactivateInputField();
						Previous.Select();
						Previous.ActivateInputField();
					}
				}
			}
		}
	}
}
