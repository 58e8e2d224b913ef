/*
 * Fires the inherited bonus on a tap unless a UI panel is open.
 */
using UnityEngine;

public class EvoBoost : BoostEntity
{
    private void OnMouseDown()
    {
		if (GameController.instance.isGui > 0) return;
		OnUseBonus();
    }
}
