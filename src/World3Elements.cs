/*
 * Shows each scene element only when its creature is owned: element i follows creaturesInvent[13 +
 * i], so the first element maps to index 13.
 */
using UnityEngine;

public class World3Elements : MonoBehaviour
{
  public GameObject[] elements;

  void Start()
  {
  }

  public void RefreshElements()
  {
    for(int i = 0; i < elements.Length; i++)
    {
      if(GameController.instance._dataManager.creaturesInvent[13 + i])
        elements[i].gameObject.SetActive(true);
      else
        elements[i].gameObject.SetActive(false);
    }
  }
}
