/*
 * Runs a full-screen fade. Fade picks a direction and start value and enables the component.
 * Update then moves the material's _Blend float toward its end each frame, and OnRenderImage draws
 * the camera image through that material. A positive speed rises from 0 and snaps to 1 once it
 * reaches 0.98; a negative speed falls from 0.98 to 0 and then disables the component. The
 * callback runs when either end is reached.
 */
using UnityEngine.Events;
using UnityEngine;

public class CameraShader : MonoBehaviour
{
    const float MaxValue = 0.98f;

    public static CameraShader Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        // Disabled until Fade is called, so Update does no work before then.
        enabled = false;
    }

    public Material mat;
    public float fadeValue;
    public float speed = -0.5f;

    bool fade = true;

    UnityAction callBack;

    public void Fade(float s, UnityAction callBack)
    {
        fade = true;
        this.callBack = callBack;
        speed = s;
        fadeValue = speed > 0 ? 0 : MaxValue;
        enabled = true;
        // Written at once so the material already holds the start value before the first Update
        // step.
        BlendValue = fadeValue;
    }

    public float BlendValue
    {
        get
        {
            return mat.GetFloat("_Blend");
        }
        set
        {
            mat.SetFloat("_Blend", value);
        }
    }
    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (mat != null)
        {
            Graphics.Blit(src, dest, mat);
        }
    }

    void Update()
    {
        if (fade)
        {
            // At speed 0.5 and 60 fps each frame adds about 0.0083, so a fade up reaches 0.98
            // after roughly two seconds.
            fadeValue = Mathf.Clamp01(Time.deltaTime * speed + fadeValue);
            if (speed > 0)
            {
                if (fadeValue >= MaxValue)
                {
                    fade = false;
                    fadeValue = 1;
                    if (callBack != null)
                        callBack();
                }
            }
            else
            {
                if (fadeValue <= 0)
                {
                    fade = false;
                    fadeValue = 0;
                    enabled = false;
                    if (callBack != null)
                        callBack();
                }
            }
            BlendValue = fadeValue;
        }
    }
}
