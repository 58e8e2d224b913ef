/*
 * Window whose enable step only runs the base window's OnEnable.
 */
using DG.Tweening;
using Evolution;
using UnityEngine;

public class UIMessageNoVideo : UIBaseWindow
{
    public override void OnEnable()
    {
        base.OnEnable();


    }

}
