using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The player's saved state, kept as JSON under Constants.PrefsSaveKey in PlayerPrefs, and the session's flags.
/// </summary>
public static class PlayerData
{
    [Serializable]
    private class SaveData
    {
        public int Version = Constants.VersionSaveData;
        public double SyncTimeOfLastSave;
        public float MusicVolume = Constants.MusicVolumeMax;
        public float SoundVolume = Constants.SoundVolumeMax;
        public PlayerProgressData Progress = new PlayerProgressData();
        public PlayerResourcesData Resources = new PlayerResourcesData();
        public PlayerGraphicSettings GraphicSettings = new PlayerGraphicSettings();
        public PlayerStatisticData Statistic = new PlayerStatisticData();
        public List<TimerData> Timers = new List<TimerData>();
    }

    private static SaveData data;

    public static PlayerProgressDataWrapper PlayerProgressData { get; private set; }
    public static PlayerResourcesDataWrapper PlayerResourcesData { get; private set; }
    public static PlayerGraphicSettingsWrapper PlayerGraphicSettings { get; private set; }
    public static PlayerTimersDataWrapper PlayerTimersDataWrapper { get; private set; }
    public static PlayerStatisticData PlayerStatisticData { get { return data.Statistic; } }

    public static int ActualRegion;
    public static bool IsRewardShowing;
    public static bool IsMagnetActivated;
    public static bool Root;

    /// <summary>
    /// A bought cat arrives in a store box.
    /// </summary>
    public static bool IsStoreBoxAvailable { get { return true; } }

    /// <summary>
    /// Loads the save once per run: true the first time, false on every later call.
    /// </summary>
    public static bool Init()
    {
        if (data != null)
        {
            return false;
        }

        string json = PlayerPrefs.GetString(Constants.PrefsSaveKey);
        data = string.IsNullOrEmpty(json) ? new SaveData() : JsonConvert.DeserializeObject<SaveData>(json);
        data.Version = Constants.VersionSaveData;

        PlayerProgressData = new PlayerProgressDataWrapper(data.Progress);
        PlayerResourcesData = new PlayerResourcesDataWrapper(data.Resources);
        PlayerGraphicSettings = new PlayerGraphicSettingsWrapper(data.GraphicSettings);
        PlayerTimersDataWrapper = new PlayerTimersDataWrapper(data.Timers);
        return true;
    }

    /// <summary>
    /// Stamps the time of the save, which the next start measures the absence from.
    /// </summary>
    public static void Save()
    {
        data.SyncTimeOfLastSave = TimeController.Instance.GetCurrentTime();
        PlayerResourcesData.RefreshSaveMoney();
        PlayerPrefs.SetString(Constants.PrefsSaveKey, JsonConvert.SerializeObject(data));
        PlayerPrefs.Save();
    }

    public static double GetSyncTimeOfLastSave
    {
        get { return data.SyncTimeOfLastSave; }
        set { data.SyncTimeOfLastSave = value; }
    }

    /// <summary>
    /// 2 while the double-coins timer runs, else 1.
    /// </summary>
    public static int GetBonusCoinFactor
    {
        get
        {
            TimeController timeController = TimeController.Instance;
            TimerData timer = timeController.GetTimer(TypeTimer.DoubleCoinsTimer);
            return timer != null && timeController.GetTimeLeft(timer, timeController.GetCurrentTime()).TotalSeconds > 0 ? 2 : 1;
        }
    }

    public static float MusicVolume
    {
        get { return data.MusicVolume; }
        set { data.MusicVolume = value; }
    }

    public static float SoundVolume
    {
        get { return data.SoundVolume; }
    }
}
