using UnityEngine;

/// <summary>
/// Spins this object about z at speed degrees per second.
/// </summary>
public class RotateMyself : MonoBehaviour {

    public float speed = 0.0f;

    void Update()
    {
        transform.Rotate(new Vector3(0, 0, 1), speed * Time.deltaTime);
    }
}
