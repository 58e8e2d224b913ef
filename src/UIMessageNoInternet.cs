/*
 * Window with no behavior beyond what UIBaseWindow supplies.
 */
using UnityEngine;

public class UIMessageNoInternet : UIBaseWindow
{
}
