/*
 * Drifts two UI rects along independent sine waves on X and Y each frame, with amplitudes SizeX
 * and SizeY.
 */
using UnityEngine;

public class HeadBase : MonoBehaviour
{
  public RectTransform rt;
  public RectTransform st;

  private float angleX = 0;
  private float angleY = 0;

  public float SizeX;
  public float SizeY;
  public float SpeedX;
  public float SpeedY;

  // Update is called once per frame
  private void Update()
  {
    angleX += Time.deltaTime * SpeedX;
    var x = Mathf.Sin(angleX) * SizeX;

    angleY += Time.deltaTime * SpeedY;
    var y = Mathf.Sin(angleY) * SizeY;

    rt.localPosition = new Vector2(x, y);
    // st follows the same path at three times the offset.
    st.localPosition = new Vector2(x * 3, y * 3);
  }
}
