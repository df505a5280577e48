/*
 * Tracks total play time per day in two parallel lists: date keys in m_dates and whole seconds in
 * m_results. Start loads both lists from PlayerPrefs, savePlayTime adds to today's entry or
 * appends a new one, and serialize writes both lists back as hyphen-joined strings. Awake
 * registers the singleton.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataStatisticsManager : MonoBehaviour
{
	private static string PLAY_TIME_DATE = "playtimedate";

	private static string PLAY_TIME_RESULT = "playtimestring";

	/// <summary>
	/// Same index means same day in both lists, so they must keep equal length; showTestWindow
	/// reads m_results by m_dates' count.
	/// </summary>
	private List<string> m_dates;

	private List<int> m_results;

	private static DataStatisticsManager s_singleton;

	public void showTestWindow()
	{
		MetronomeManager.getInstance().trySaveTimeOnPlay();
		string message = string.Empty;
		for (int i = 0; i < m_dates.Count; i++)
		{
			// Each line reads as a short date, a hyphen, then seconds, e.g. a date followed by
			// "-90秒".
			message = message + Utils.getLocalDateTime(m_dates[i]).ToShortDateString() + "-" + m_results[i] + "秒\n";
		}
		PromptDialogManager.getInstance().openAlert(message);
	}

	public void serialize()
	{
		// Values are joined with "-": dates a and b give "a-b", results 30 and 45 give "30-45".
		string dates = string.Empty;
		for (int i = 0; i < this.m_dates.Count; i++)
		{
			if (i > 0)
			{
				dates = dates + "-" + this.m_dates[i];
			}
			else
			{
				dates += this.m_dates[i];
			}
		}
		string results = string.Empty;
		for (int j = 0; j < this.m_results.Count; j++)
		{
			if (j > 0)
			{
				results = results + "-" + this.m_results[j];
			}
			else
			{
				results += this.m_results[j];
			}
		}
		PlayerPrefs.SetString(PLAY_TIME_DATE, dates);
		PlayerPrefs.SetString(PLAY_TIME_RESULT, results);
	}

	public void savePlayTime(float seconds)
	{
		string today = Utils.getTodayTimeSpan();
		int i = 0;
		while (i < this.m_dates.Count)
		{
			if (this.m_dates[i] == today)
			{
				// The cast drops the fraction on each call, so 12.9 seconds adds 12.
				this.m_results[i] += (int)seconds;
				return;
			}
			i++;
		}
		this.m_dates.Add(today);
		this.m_results.Add((int)seconds);
	}

	private void Start()
	{
		// Both loads create the lists, so savePlayTime or serialize before Start hits null lists.
		this.loadPlayTimeDate();
		this.loadPlayTimeResult();
	}

	private void loadPlayTimeDate()
	{
		this.m_dates = new List<string>();
		string dates = PlayerPrefs.GetString(PLAY_TIME_DATE, string.Empty);
		// Without this check, Split would give one empty entry.
		if (dates == string.Empty)
		{
			return;
		}
		string[] array = dates.Split('-');
		for (int i = 0; i < array.Length; i++)
		{
			this.m_dates.Add(array[i]);
		}
	}

	private void loadPlayTimeResult()
	{
		this.m_results = new List<int>();
		string results = PlayerPrefs.GetString(PLAY_TIME_RESULT, string.Empty);
		if (results == string.Empty)
		{
			return;
		}
		string[] array = results.Split('-');
		for (int i = 0; i < array.Length; i++)
		{
			// Convert.ToInt32 throws on non-numeric stored text.
			this.m_results.Add(System.Convert.ToInt32(array[i]));
		}
	}

	public static DataStatisticsManager getInstance()
	{
		return s_singleton;
	}

	private void Awake()
	{
		// The last instance to wake wins; getInstance returns null before any Awake.
		s_singleton = this;
	}
}
