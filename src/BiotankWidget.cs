/*
 * Shows the lock frame while the incubator tank at the 1-based tankID is locked; for example,
 * tankID 1 reads tanks[0].
 */
using UnityEngine;

public class BiotankWidget : MonoBehaviour
{
  public int tankID;

  public GameObject lockedFrame;

  public void OnPressed()
  {
  }

  public void RefreshWidget()
  {
    lockedFrame.SetActive(!GameController.instance._dataManager.incubator.tanks[tankID - 1].unlocked);
  }
}
