/*
 * A UI Text that keeps the text it should show: TextOnEnable sets the text now and again whenever
 * the object is enabled, so a language change reaches texts of menus that are closed.
 */
using UnityEngine.UI;

public class TextExtender : Text
{
	private string textOnEnable;

	public string TextOnEnable
	{
		get { return textOnEnable; }
		set
		{
			textOnEnable = value;
			text = value;
		}
	}

	// Sets the text now; a kept text follows, so that an enable does not bring back an old one.
	public void Set(string value)
	{
		text = value;
		if (textOnEnable != null)
			textOnEnable = value;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		if (textOnEnable != null)
			text = textOnEnable;
	}
}
