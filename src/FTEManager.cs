using UnityEngine;

using System.Collections.Generic;

public class FTEManager : MonoBehaviour
{
	public GameObject Root;
	public List<GameObject> Textures;
	
	/// <summary>
	/// The tutorial shows on the first two plays. The count in PlayerPrefs grows only when all
	/// pages are dismissed.
	/// </summary>
	const int FTE_PLAY_TIMES = 2;
	
	int m_fteStep;
	int m_curFTE;
	
	public void onClickOk()
	{
		Textures[m_fteStep].SetActive(false);
		m_fteStep++;
		// Four pages are fixed here, so Textures needs at least four entries.
		if ( m_fteStep >= 4 )
		{
			Root.SetActive(false);
			
			// Uses the count read in tryPlay, so onClickOk must follow a tryPlay that showed the
			// tutorial.
			PlayerPrefs.SetInt(GameDataCenter.PLAYERPREFS_FTE,m_curFTE+1);
		}
		else
		{
			Textures[m_fteStep].SetActive(true);
		}
	}
	
	/// <summary>
	/// always shows the tutorial even after the first FTE_PLAY_TIMES plays, as the help button does.
	/// </summary>
	public void tryPlay(bool always = false)
	{
		m_curFTE = PlayerPrefs.GetInt(GameDataCenter.PLAYERPREFS_FTE,0);
		if ( always || m_curFTE < FTE_PLAY_TIMES )
		{
			Root.SetActive(true);
			Textures[0].SetActive(true);
			for ( int i = 1 ; i < Textures.Count ; i++ )
			{
				Textures[i].SetActive(false);
			}
			m_fteStep = 0;
		}
	}
	
	static FTEManager s_singleton;
	public static FTEManager getInstance()
	{
		return s_singleton;
	}
	
	// Use this for initialization
	void Awake ()
	{
		s_singleton = this;
	}
}
