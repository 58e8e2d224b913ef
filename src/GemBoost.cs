/*
 * Tapping the boost hides it and applies its bonus unless a GUI is open.
 */
using UnityEngine;

public class GemBoost : BoostEntity
{
    private void OnMouseDown()
    {
        if (GameController.instance.isGui > 0)
        {
            return;
        }
        gameObject.SetActive(false);
        OnUseBonus();
    }
}
