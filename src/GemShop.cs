/*
 * MonoBehaviour with no fields or behavior.
 */
using UnityEngine;

public class GemShop : MonoBehaviour
{
}
