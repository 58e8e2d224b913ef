/*
 * Moves this object to the pointer's world position every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CursorScript : MonoBehaviour
{
    void Update()
    {
        transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }
}
