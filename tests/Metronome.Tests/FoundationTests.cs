/*
 * Checks the basics the game stands on: English strings loaded from resources, dash-free day keys
 * that convert to and from local dates, and play time that DataStatisticsManager records per day
 * in PlayerPrefs.
 */
using System;
using UnityEngine;
using Xunit;

public class FoundationTests : Harness
{
    [Fact]
    public void LocaleFileAnswersItsValuesAndMissingKeysAsThemselves()
    {
        LocalStrings strings = new LocalStrings();
        strings.Init(Locale.loadTextFromResources("Locale/en").bytes);
        Assert.Equal("Allegro", strings.LoadStr("BPM_NAME_14"));
        Assert.Equal("Version 2.0 is out. Upgrade now?", string.Format(strings.LoadStr("UPGRADE_TIP"), "2.0"));
        Assert.Contains("\n", strings.LoadStr("HOW_TO_PLAY"));
        // An unknown key comes back as itself.
        Assert.Equal("NO_SUCH_KEY", strings.LoadStr("NO_SUCH_KEY"));
    }

    [Fact]
    public void DayKeyIsTodaysLocalMidnightWithoutDash()
    {
        string key = Utils.getTodayTimeSpan();
        Assert.DoesNotContain("-", key);
        Assert.Equal(DateTime.Today, Utils.getLocalDateTime(key));
        Assert.Equal(DateTime.Today.AddHours(5), Utils.getLocalDateTime(Utils.getTimeSpanFromLocal(DateTime.Today.AddHours(5))));
    }

    [Fact]
    public void PlayTimeOfTwoDaysIsStoredAndReadBack()
    {
        string yesterday = Utils.getTimeSpanFromLocal(DateTime.Today.AddDays(-1));
        PlayerPrefs.SetString("playtimedate", yesterday);
        PlayerPrefs.SetString("playtimestring", "30");
        DataStatisticsManager stats = new GameObject("Stats").AddComponent<DataStatisticsManager>();
        Engine.step(0.1f);
        stats.savePlayTime(12.7f);
        // The two saves of 12.7 s and 3.2 s are stored as 15 whole seconds, not rounded up to 16.
        stats.savePlayTime(3.2f);
        stats.serialize();

        // Resetting on the same folder drops live state, so these reads see only what serialize
        // wrote.
        Engine.reset(DataFolder);
        // Days and their totals are joined by '-', which is why the day key itself carries no
        // dash.
        Assert.Equal(yesterday + "-" + Utils.getTodayTimeSpan(), PlayerPrefs.GetString("playtimedate", ""));
        Assert.Equal("30-15", PlayerPrefs.GetString("playtimestring", ""));
    }
}
