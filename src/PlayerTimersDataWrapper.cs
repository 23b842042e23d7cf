using System;
using System.Collections.Generic;

public class PlayerTimersDataWrapper {

    private readonly List<TimerData> timers;

    public PlayerTimersDataWrapper(List<TimerData> timers) {
        this.timers = timers;
    }

    public TimerData GetTimer(TypeTimer type) {
        return timers.Find(x => x.Type == type);
    }

    public void RemoveTimer(TimerData timer) {
        timers.Remove(timer);
    }

    /// <summary>
    /// Keeps the first timer of each type and drops the doubles an older save may hold.
    /// </summary>
    public void FixDoubleTimers() {
        for (Int32 i = timers.Count - 1; i > 0; i--) {
            if (timers.FindIndex(x => x.Type == timers[i].Type) < i) {
                timers.RemoveAt(i);
            }
        }
    }
}
