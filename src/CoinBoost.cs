/*
 * Clicking the coin hides it and triggers the bonus, but only while GameController.isGui is zero
 * or less.
 */
using UnityEngine;

public class CoinBoost : BoostEntity
{
  private void OnMouseDown()
  {
    if (GameController.instance.isGui > 0)
      return;
    gameObject.SetActive(false);
    OnUseBonus();
  }
}
