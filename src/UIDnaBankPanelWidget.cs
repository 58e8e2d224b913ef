/*
 * Shows a gem count as text and restarts the panel's animation each time the count is refreshed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDnaBankPanelWidget : MonoBehaviour
{
    public Text gemsQuantityText;

    private Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void RefreshGems(float gems)
    {
        gemsQuantityText.text = gems.ToString();
        // RefreshGems can run before Start has cached the Animator.
        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }
        // Rebind resets the Animator so its animation replays from the start.
        anim.Rebind();
    }
}
