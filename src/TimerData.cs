using System;

[Serializable]
public class TimerData
{
    public TypeTimer Type;
    public double StartTime;
    public double Duration;

    /// <summary>
    /// Moves the start so that, at currentTime, the given share (0..1) of the duration has passed.
    /// </summary>
    public void SetCurrentProgress(float progress, double currentTime)
    {
        StartTime = currentTime - progress * Duration;
    }
}
