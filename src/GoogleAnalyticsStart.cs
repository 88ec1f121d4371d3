/*
 * Starts Android analytics tracking through the analytics singleton when this object starts.
 */
using UnityEngine;

public class GoogleAnalyticsStart : MonoBehaviour
{
    void Start()
    {
        AndroidGoogleAnalytics.instance.StartTracking();   
    }

    void Update()
    {
    }
}
