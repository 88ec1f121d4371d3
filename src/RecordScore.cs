/*
 * When asked, compares the travelled distance with the saved best score. If the distance is
 * higher, it saves the distance as the new best and submits it to a leaderboard.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;

public class RecordScore : MonoBehaviour
{
    ObscuredInt record;

    public bool setRecord;

    void Start()
    { 
    }

    void Update()
    {
        if (setRecord)
        {
            record = ObscuredPrefs.GetInt("deserttrafficracer_record2");
            if (record < (int)Distance.distance)
            {
                ObscuredPrefs.SetInt("deserttrafficracer_record2", (int)Distance.distance);
                GooglePlayManager.instance.submitScoreById("YOUR_LEADERBOARD_ID", (int)Distance.distance);
            }   

            // Clearing the flag means each request causes exactly one comparison.
            setRecord = false;
        }
    }
}
