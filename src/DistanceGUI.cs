/*
 * Shows the running distance on a label, rounded down to a multiple of ten.
 */
using UnityEngine;

public class DistanceGUI : MonoBehaviour
{
    UILabel label;
    int distance;
    int old;
    public int delayForShow = 10;

    void Start()
    {
        label = gameObject.GetComponent<UILabel>();
    }

    void Update()
    {
        distance = (((int)Distance.distance / 10) * 10);

        // Only a higher value updates the text: for example, 57 shows as 50, and the label stays
        // blank until 10 is reached.
        if (old < distance)
        {
            old = distance;
            label.text = distance.ToString();
        }
    }
}
