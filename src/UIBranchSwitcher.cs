/*
 * Disables the pressed branch button, enables the rest, and tells GameController to switch to that
 * branch index.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBranchSwitcher : MonoBehaviour
{
	public Button[] branchButtons;

	public void OnSwitchButton(int buttonId)
	{
		for (int i=0;i<branchButtons.Length;i++)
		{
			branchButtons[i].interactable = (i != buttonId);
		}

		GameController.instance.SwitchBranch(buttonId);
	}
}
