/*
 * One entry in a games list, with a picture, a description and buttons that open store URLs
 * assigned from outside.
 */
using UnityEngine;

public class MoreGamesListItem : MonoBehaviour {

	public UITexture Game;
	public UILabel Desc;

	public string DownloadUrlIOS{ get; set; }
	public string DownloadUrlAndroid { get; set; }

	public void onClickAppstore()
	{
		Application.OpenURL (DownloadUrlIOS);
	}

	public void onClickAndroid()
	{
		Application.OpenURL (DownloadUrlAndroid);
	}
}
