/*
 * Removes this component's entire GameObject from the scene when DestroyText runs.
 */
using UnityEngine;

public class ClearText : MonoBehaviour
{
    public void DestroyText()
    {
        Destroy(gameObject);
    }
}
