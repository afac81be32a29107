/*
 * Keeps the sign-in progress in PlayerPrefs. LoginDays counts the opened days, LoginDate holds the
 * last date counted, and LoginState<n> marks a claimed day. Each read first runs CheckNewDay,
 * which opens at most one day per calendar date. Only state 2 is stored; states 1 and 0 are
 * derived from LoginDays.
 */
using System;
using UnityEngine;

/// <summary>
/// Seven-day sign-in. Each calendar day on which the game asks opens one more day (1..7); a day is
/// 0 not yet, 1 claimable, 2 claimed. Once the seventh is claimed, the next day starts a new week.
/// </summary>
public class LoginInstance
{
    private const int dayCount = 7;

    private static LoginInstance m_Instance;

    public static LoginInstance Instance()
    {
        if (m_Instance == null)
        {
            m_Instance = new LoginInstance();
        }
        return m_Instance;
    }

    private void CheckNewDay()
    {
        // Compares local dates as strings, so several missed days still open only one day.
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        if (PlayerPrefs.GetString("LoginDate", string.Empty) == today)
        {
            return;
        }
        int openDays = PlayerPrefs.GetInt("LoginDays", 0);
        // A new week starts only when all seven days are open and day 7 is claimed. If day 7 is
        // unclaimed, LoginDate is not updated, so the check repeats on every later call.
        if (openDays >= dayCount && GetIndexState(dayCount) == 2)
        {
            for (int i = 1; i <= dayCount; i++)
            {
                PlayerPrefs.DeleteKey("LoginState" + i);
            }
            openDays = 0;
        }
        if (openDays < dayCount)
        {
            PlayerPrefs.SetInt("LoginDays", openDays + 1);
            PlayerPrefs.SetString("LoginDate", today);
            PlayerPrefs.Save();
        }
    }

    private int GetIndexState(int day)
    {
        if (PlayerPrefs.GetInt("LoginState" + day, 0) == 2)
        {
            return 2;
        }
        // For example, with LoginDays 3, days 1 to 3 are claimable unless stored as 2, and days 4
        // to 7 are closed.
        return day <= PlayerPrefs.GetInt("LoginDays", 0) ? 1 : 0;
    }

    public int GetIndexDayState(int day)
    {
        CheckNewDay();
        return GetIndexState(day);
    }

    //开启的日子里是否还有可领取的
    public bool CheckCanGetAward()
    {
        CheckNewDay();
        for (int day = 1; day <= PlayerPrefs.GetInt("LoginDays", 0); day++)
        {
            if (GetIndexState(day) == 1)
            {
                return true;
            }
        }
        return false;
    }

    public void SaveSevGetAwardState(int day, int state)
    {
        // Only a stored 2 changes what GetIndexState returns. Any other value falls back to the
        // LoginDays rule.
        PlayerPrefs.SetInt("LoginState" + day, state);
        PlayerPrefs.Save();
    }
}
