/*
 * At Start, picks the canvas reference resolution and the main camera size from the screen's
 * height-to-width ratio; resolutions needs at least two entries.
 */
using UnityEngine.UI;
using UnityEngine;

public class CanvasChanger : MonoBehaviour
{
    public CanvasScaler canvasScaler;
    public static float scalerValue;
    public Vector2[] resolutions;
    public float orthoBasic;

    void Start()
    {
        SetResolution();
        Debug.Log("SafeArea: " + Screen.safeArea);
    }
    void SetResolution()
    {
        float scale = (float)Screen.height/Screen.width;
        Debug.Log("Scale " + scale);
        if (scale < 2)
        {
            Debug.Log("Set Resolution " + resolutions[0]);
            canvasScaler.referenceResolution = resolutions[0];
            Camera.main.orthographicSize = orthoBasic;
        }
        else
        {
            Debug.Log("Set Resolution " + resolutions[1]);
            canvasScaler.referenceResolution = resolutions[1];
            // Scales the camera size by the height ratio of the two references: with heights 1920
            // and 2340, orthoBasic grows by 2340/1920 = 1.21875.
            Camera.main.orthographicSize = orthoBasic * (resolutions[1].y / resolutions[0].y);
        }
    }
    void SetMatch()
    {
        float scale = (float)Screen.height / Screen.width;
        Debug.Log("Scale " + scale);
        if (scale > 1.78f)
        {
            // Example: a ratio of 2.0 gives (2.1655 - 2.0) * 2.6 ≈ 0.43, so match ≈ 0.75; Lerp
            // clamps its input, so ratios just above 1.78 give 0.95 and ratios above 2.1655 give
            // 0.6.
            float ratio = (2.1655f - scale) * 2.6f;
            float match = Mathf.Lerp(0.6f, 0.95f, ratio);
            canvasScaler.matchWidthOrHeight = match;
            scalerValue = match;
        }
        else
        {
            canvasScaler.matchWidthOrHeight = 1;
            scalerValue = 1;
        }
    }
}
