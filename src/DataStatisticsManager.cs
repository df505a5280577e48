using System.Collections.Generic;
using UnityEngine;

public class DataStatisticsManager : MonoBehaviour
{
	private static string PLAY_TIME_DATE = "playtimedate";

	private static string PLAY_TIME_RESULT = "playtimestring";

	private List<string> m_dates;

	/// <summary>
	/// Parallel to m_dates: entry i holds the whole seconds played on day m_dates[i].
	/// </summary>
	private List<int> m_results;

	private static DataStatisticsManager s_singleton;

	public void showTestWindow()
	{
		MetronomeManager.getInstance().trySaveTimeOnPlay();
		string message = string.Empty;
		for (int i = 0; i < m_dates.Count; i++)
		{
			message = string.Concat(new object[]
			{
				message,
				Utils.getLocalDateTime(m_dates[i]).ToShortDateString(),
				"-",
				m_results[i],
				"秒\n"
			});
		}
		PromptDialogManager.getInstance().openAlert(message);
	}

	/// <summary>
	/// Both lists are stored as '-'-joined strings, such as dates "d1-d2" and results "30-45", so a
	/// day key must not contain '-'.
	/// </summary>
	public void serialize()
	{
		string text = string.Empty;
		for (int i = 0; i < this.m_dates.Count; i++)
		{
			if (i > 0)
			{
				text = text + "-" + this.m_dates[i];
			}
			else
			{
				text += this.m_dates[i];
			}
		}
		string text2 = string.Empty;
		for (int j = 0; j < this.m_results.Count; j++)
		{
			if (j > 0)
			{
				text2 = text2 + "-" + this.m_results[j];
			}
			else
			{
				text2 += this.m_results[j];
			}
		}
		PlayerPrefs.SetString(DataStatisticsManager.PLAY_TIME_DATE, text);
		PlayerPrefs.SetString(DataStatisticsManager.PLAY_TIME_RESULT, text2);
	}

	public void savePlayTime(float seconds)
	{
		string text = Utils.getTodayTimeSpan();
		int i = 0;
		while (i < this.m_dates.Count)
		{
			if (this.m_dates[i] == text)
			{
				// Fractional seconds are dropped on each call, so 2.9 adds 2.
				this.m_results[i] += (int)seconds;
				return;
			}
			i++;
		}
		this.m_dates.Add(text);
		this.m_results.Add((int)seconds);
	}

	/// <summary>
	/// The lists stay null until Start runs, so calling savePlayTime earlier would throw.
	/// </summary>
	private void Start()
	{
		this.loadPlayTimeDate();
		this.loadPlayTimeResult();
	}

	private void loadPlayTimeDate()
	{
		this.m_dates = new List<string>();
		string @string = PlayerPrefs.GetString(DataStatisticsManager.PLAY_TIME_DATE, string.Empty);
		// Without this check, splitting "" would yield one empty day.
		if (@string == string.Empty)
		{
			return;
		}
		string[] array = @string.Split(new char[]
		{
			'-'
		});
		for (int i = 0; i < array.Length; i++)
		{
			string item = array[i];
			this.m_dates.Add(item);
		}
	}

	private void loadPlayTimeResult()
	{
		this.m_results = new List<int>();
		string @string = PlayerPrefs.GetString(DataStatisticsManager.PLAY_TIME_RESULT, string.Empty);
		// An empty item here would make Convert.ToInt32 throw.
		if (@string == string.Empty)
		{
			return;
		}
		string[] array = @string.Split(new char[]
		{
			'-'
		});
		for (int i = 0; i < array.Length; i++)
		{
			string value = array[i];
			this.m_results.Add(System.Convert.ToInt32(value));
		}
	}

	public static DataStatisticsManager getInstance()
	{
		return DataStatisticsManager.s_singleton;
	}

	private void Awake()
	{
		DataStatisticsManager.s_singleton = this;
	}
}
