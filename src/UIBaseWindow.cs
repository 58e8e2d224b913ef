using UnityEngine;

/// <summary>
/// Base of the windows: Show opens, Hide closes. An open window counts into GameController.isGui,
/// so taps on the field are ignored while any window is open.
/// </summary>
public class UIBaseWindow : MonoBehaviour
{
    private bool countedInGui;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    public virtual void OnEnable()
    {
        if (!countedInGui)
        {
            countedInGui = true;
            GameController.instance.isGui++;
        }
    }

    public virtual void OnDisable()
    {
        if (countedInGui)
        {
            countedInGui = false;
            GameController.instance.isGui--;
        }
    }
}
