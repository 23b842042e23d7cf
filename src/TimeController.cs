using System;
using UnityEngine;

/// <summary>
/// Lives through every scene. Raises OnUpdateEvent each frame, keeps the game's clock in seconds and the timers that
/// PlayerData saves, and saves the game when the application pauses or quits.
/// </summary>
public class TimeController : MonoBehaviour
{
    public static TimeController Instance;

    public event Action OnUpdateEvent;

    /// <summary>
    /// Set by HardSetSyncTime when the device clock was put back.
    /// </summary>
    private double syncOffset;

    public static void Init()
    {
        GameObject timeControllerObject = new GameObject("TimeController");
        DontDestroyOnLoad(timeControllerObject);
        Instance = timeControllerObject.AddComponent<TimeController>();
    }

    private void Update()
    {
        OnUpdateEvent?.Invoke();
    }

    public double GetCurrentTime()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000d + syncOffset;
    }

    public void HardSetSyncTime(double time)
    {
        syncOffset += time - GetCurrentTime();
    }

    public TimerData GetTimer(TypeTimer type)
    {
        return PlayerData.PlayerTimersDataWrapper.GetTimer(type);
    }

    public void DestroyTimer(TimerData timer)
    {
        PlayerData.PlayerTimersDataWrapper.RemoveTimer(timer);
    }

    public TimeSpan GetTimeLeft(TimerData timer, double fromTime)
    {
        return TimeSpan.FromSeconds(Math.Max(0, timer.StartTime + timer.Duration - fromTime));
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            PlayerData.Save();
        }
    }

    private void OnApplicationQuit()
    {
        PlayerData.Save();
    }
}
