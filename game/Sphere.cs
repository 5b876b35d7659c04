using UnityEngine;

/// <summary>
/// A piece of a match's burst, flying in a straight line.
/// </summary>
public class Sphere : MonoBehaviour
{
    public Color color;
    Vector3 velocity;

    /// <summary>
    /// Starts at position, flying along direction at speed units a second.
    /// </summary>
    public void Setup(Vector3 position, Vector2 direction, float speed)
    {
        transform.position = position;
        velocity = direction * speed;
    }

    void Update()
    {
        transform.position += velocity * Time.deltaTime;
    }
}
