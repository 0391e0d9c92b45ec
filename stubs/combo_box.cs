// Stand-in for the ComboBox drop-down script: a button showing the chosen item; a tap on it opens
// the list below it, and a tap on an item selects it and closes the list. Drawn with GUI.
using UnityEngine;

public class ComboBox
{
	Rect rect;
	GUIContent button_content;
	GUIContent[] list_content;
	GUIStyle button_style, list_style;
	bool open;
	int selected;

	public ComboBox(Rect rect, GUIContent button_content, GUIContent[] list_content, GUIStyle button_style, string box_style, GUIStyle list_style)
	{
		this.rect = rect;
		this.button_content = button_content;
		this.list_content = list_content;
		this.button_style = button_style;
		this.list_style = list_style;
		// the item that the button shows at first is the one chosen
		for (int i = 0; i < list_content.Length; i++)
			if (list_content[i].text == button_content.text) selected = i;
	}

	public int SelectedItemIndex { get { return selected; } }

	public int Show()
	{
		if (open)
		{
			for (int i = 0; i < list_content.Length; i++)
				if (GUI.Button(new Rect(rect.x, rect.y + rect.height * (i + 1), rect.width, rect.height), list_content[i], list_style))
				{
					selected = i;
					button_content = list_content[i];
					open = false;
				}
		}
		if (GUI.Button(rect, button_content, button_style)) open = !open;
		return selected;
	}
}
