/*
 * Places a bonus object at a random point inside a world collider's bounds each time it is
 * enabled, and passes a use on to its UI bonus controller.
 */
using Evolution;
using UnityEngine;

public class BoostEntity : MonoBehaviour
{
  public Collider2D worldBounds;

  public UIBonusBoost uiBonusController;

  private void LocateBonus()
  {
    var pos = (Vector3)Utils.RandomPointInBox(worldBounds.bounds.center, worldBounds.bounds.size);
    // Keeps the current z, so only x and y are randomised.
    pos.z = transform.position.z;
    transform.position = pos;
  }

  private void OnEnable()
  {
    LocateBonus();
  }

  public void OnUseBonus()
  {
    uiBonusController.OnBonusUse();
  }
}
