/*
 * Shows a smoothed frame rate: each frame moves the averaged frame time 10% toward the unscaled
 * frame time and displays its inverse, rounded down.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomFPSDisplay : MonoBehaviour
{
    [SerializeField]
    private Text fpsText;

    float deltaTime = 0.0f;
    float msec;
    float fps;
    string text;

    void Update()
    {
        // E.g. an average of 0.016 and a frame of 0.026 give 0.017, shown as 58 fps.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;

        msec = (1.0f / deltaTime);
        fps = 1.0f / deltaTime;

        text = Mathf.FloorToInt(fps).ToString() + " fps";
        fpsText.text = text;
    }
}
