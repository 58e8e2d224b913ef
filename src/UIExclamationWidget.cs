/*
 * Hides its GameObject on Awake, so the widget starts out hidden.
 */
using UnityEngine;

public class UIExclamationWidget : MonoBehaviour
{
    void Awake()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
    }
}
