using UnityEngine;

/// <summary>
/// Cooldown between interstitials, counted in real time by the behaviour last initialised.
/// </summary>
public class AdsBehaviour : MonoBehaviour
{
    private static AdsBehaviour instance;
    private static float cooldown;
    private static float timeLeft;

    public void Init(float seconds)
    {
        instance = this;
        cooldown = seconds;
        timeLeft = seconds;
    }

    private void Update()
    {
        if (instance == this)
        {
            timeLeft -= Time.unscaledDeltaTime;
        }
    }

    public static bool CanShowInterstitial
    {
        get { return timeLeft <= 0; }
    }

    public static void ResetTimer()
    {
        timeLeft = cooldown;
    }
}
