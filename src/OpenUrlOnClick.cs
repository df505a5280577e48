/*
 * On click, opens the link in the attached UILabel at the last hit point, if a label and link
 * exist.
 */
using UnityEngine;

public class OpenUrlOnClick : MonoBehaviour
{
	private void OnClick()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null)
		{
			string url = label.GetUrlAtPosition(UICamera.lastHit.point);
			if (!string.IsNullOrEmpty(url))
			{
				Application.OpenURL(url);
			}
		}
	}
}
