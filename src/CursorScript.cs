using UnityEngine;
using UnityEngine.UI;

public class CursorScript : MonoBehaviour
{
    void Update()
    {
        transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }
}
