/*
 * Adds nothing to UIBonusBoost; it only gives the base behaviour its own component type.
 */
using UnityEngine;

public class BonusCoinBoost : UIBonusBoost
{
}
