/*
 * Holds the bundle id and three text fields for one shop entry; it has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopItem : MonoBehaviour
{
    public int bundleId;
    public Text priceGem;
    public Text valueGem;
    public Text bonusGem;
}
