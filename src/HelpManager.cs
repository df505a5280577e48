/*
 * Handles help-screen buttons: calling FTEManager.tryPlay(true), copying the localized app name to
 * the clipboard, saving the QR texture to the album, and hiding the promotion and terms panels.
 */
using UnityEngine;

public class HelpManager : MonoBehaviour
{
	public GameObject PromotionRoot;

	public Texture2D QRCode;

	public GameObject TermsRoot;

	private static HelpManager s_singleton;

	private void Awake()
	{
		s_singleton = this;
	}

	public void onClickHelp()
	{
		FTEManager.getInstance().tryPlay(true);
	}

	public void onClickCopy()
	{
		ShareUtil.copyTextToClipboard(Locale.getString("APP_NAME"));
	}

	public void onClickQR()
	{
		ShareUtil.saveImageToAlbum(this.QRCode);
	}

	public void onClickOK()
	{
		this.PromotionRoot.SetActive(false);
		this.TermsRoot.SetActive(false);
	}

	public static HelpManager getInstance()
	{
		return s_singleton;
	}
}
