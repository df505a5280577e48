/*
 * Central audio player reached through the static getInstance, which Awake fills. Music plays on
 * one BGMSource, chosen by chapter from the parallel BGMClips and BGMVolumes lists. playBGM
 * remembers the index even while music is disabled, so enableBGM can resume it. Sound effects are
 * spawned as pooled copies of an AudioSource and throttled per GameObject name. Looping copies are
 * tracked so they can be muted, unmuted or stopped together.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class AudioPlayer : MonoBehaviour
{
	public AudioSource Warning;
	public AudioSource Burning;
	public AudioSource BurningLong;
	public AudioSource Extinguish;
	public List<AudioClip> BGMClips;
	public AudioSource BGMSource;
	public List<float> BGMVolumes;
	
	/// <summary>
	/// Maps an effect's GameObject name to the Time.time at which it last started.
	/// </summary>
	Hashtable m_sfxPlayTimeTable = new Hashtable();
	List<AudioSource> m_playingLoopSFX = new List<AudioSource>();
	
	
	bool m_bgmEnabled = true;
	bool m_sfxEnabled = true;
	
	public void disableSFX()
	{
		m_sfxEnabled = false;
		
		for ( int i = 0 ; i < m_playingLoopSFX.Count ; i++ )
		{
			m_playingLoopSFX[i].mute = true;
		}
	}
	
	public void enableSFX()
	{
		m_sfxEnabled = true;
		
		for ( int i = 0 ; i < m_playingLoopSFX.Count ; i++ )
		{
			m_playingLoopSFX[i].mute = false;
		}
	}
	
	public void disableBGM()
	{
		m_bgmEnabled = false;
		if ( BGMSource != null )
		{
			BGMSource.Pause();
		}
	}
	
	public void enableBGM()
	{
		m_bgmEnabled = true;
		// -1 means no track is selected; Start sets this value.
		if ( m_lastBGM != -1 && BGMSource != null )
		{
			BGMSource.clip = BGMClips[m_lastBGM];
			BGMSource.volume = BGMVolumes[m_lastBGM];
			BGMSource.Play();
		}
	}
	
	public void stopBGM()
	{
		if ( m_lastBGM != -1 )
		{
			BGMSource.clip	= BGMClips[m_lastBGM];
			BGMSource.Stop();
			m_lastBGM = -1;
		}
	}
	
	int m_lastBGM;
	
	public void playBGM( int chapter )
	{
	    // Chapters are one-based: chapter 1 uses BGMClips[0] and BGMVolumes[0].
	    int newBGMIndex = chapter-1;
	    int oldBGM = m_lastBGM;
        m_lastBGM = newBGMIndex;
        if (m_bgmEnabled)
        {
            if (BGMSource != null)
            {
                // Requesting the track that is already selected leaves it playing instead of
                // restarting it.
                if (newBGMIndex != oldBGM)
                {
                    BGMSource.Stop();
                }
                else
                {
                    return;
                }
                BGMSource.clip = BGMClips[m_lastBGM];
                BGMSource.volume = BGMVolumes[m_lastBGM];
                BGMSource.Play();
            }
        }
	}
	
	static AudioPlayer s_singleton;
	public static AudioPlayer getInstance()
	{
		return s_singleton;
	}
	
	private const float MIN_SFX_PLAYING_INTERVAL = 0.4f;
	
	public AudioSource playSFX( AudioSource audioSource, string poolName )
	{
		if ( m_sfxEnabled )
		{
			bool playSFX = false;
			if ( m_sfxPlayTimeTable.Contains(audioSource.gameObject.name) )
			{
				float t = (float)m_sfxPlayTimeTable[audioSource.gameObject.name];
				// Example: a sound last started at t=3.0 is ignored until t=3.4. While timeScale
				// is about zero, Time.time stops advancing, so the interval check is skipped.
				if ( Mathf.Abs(Time.timeScale) < 0.001f || Time.time - t >= MIN_SFX_PLAYING_INTERVAL )
				{
					playSFX = true;
					m_sfxPlayTimeTable[audioSource.gameObject.name] = Time.time;
				}
			}
			else
			{
				playSFX = true;
				m_sfxPlayTimeTable.Add(audioSource.gameObject.name, Time.time);
			}
			
			if ( playSFX )
			{
				// The spawned copy, not the template, is played and returned; callers pass this
				// copy to stopSFX.
				AudioSource playingSFXSource = PathologicalGames.PoolManager.Pools[poolName].Spawn(audioSource);
				playingSFXSource.Play();
				if ( playingSFXSource.loop )
				{
					m_playingLoopSFX.Add(playingSFXSource);
				}
				
				return playingSFXSource;
			}
		}
		// Returns null when effects are disabled or the sound is throttled.
		return null;
	}
	
	public AudioSource playSFX( AudioSource audioSource)
	{
		return playSFX( audioSource, "PlaySFX");
	}
	
	public void stopSFX( AudioSource audioSource )
	{
		if ( audioSource != null )
		{
			if ( audioSource.loop )
			{
				// Only the first matching entry is removed.
				for ( int i = 0 ; i < m_playingLoopSFX.Count ; i++ )
				{
					if ( m_playingLoopSFX[i] == audioSource )
					{
						m_playingLoopSFX.RemoveAt(i);
						break;
					}
				}
			}
			
			audioSource.Stop();
		}
	}
	
	public void stopAllLoopedSFX()
	{
		for ( int i = 0 ; i < m_playingLoopSFX.Count ; i++ )
		{
			m_playingLoopSFX[i].Stop();
		}
		
		m_playingLoopSFX.Clear();
	}
	
	void Awake()
	{
		s_singleton = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		m_lastBGM = -1;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
