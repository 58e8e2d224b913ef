/*
 * Deactivates its own game object on Start and again on every OnEnable, whatever the game state.
 */
using UnityEngine;

public class XMasGift2018 : MonoBehaviour {
    void Start()
    {
        CheckVisibility();
    }

    void OnEnable()
    {
        CheckVisibility();
    }

    void CheckVisibility()
    {
       
            gameObject.SetActive(false);
    }

    

}
