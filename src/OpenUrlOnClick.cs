using UnityEngine;

public class OpenUrlOnClick : MonoBehaviour
{
	private void OnClick()
	{
		UILabel component = base.GetComponent<UILabel>();
		if (component != null)
		{
			// Looks up the link under the last NGUI hit point; empty means the tap missed every
			// link.
			string urlAtPosition = component.GetUrlAtPosition(UICamera.lastHit.point);
			if (!string.IsNullOrEmpty(urlAtPosition))
			{
				Application.OpenURL(urlAtPosition);
			}
		}
	}
}
