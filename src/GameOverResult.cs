/*
 * Writes the final distance, cut to a whole number, into the label once at start, in Russian when
 * the system language is Russian and in English otherwise.
 */
using UnityEngine;

public class GameOverResult : MonoBehaviour
{
    UILabel label;
    string language;

    void Start()
    {
        language = Application.systemLanguage.ToString();
        label = gameObject.GetComponent<UILabel>();

        if (language == "Russian")
            label.text = "Результат: " + (int)Distance.distance;
        else
            label.text = "Result: " + (int)Distance.distance;
    }

    void Update()
    {
        
    }
}
