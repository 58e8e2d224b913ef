/*
 * Drives the tap-combo bar from a decaying counter, comboEvosTapped. FixedUpdate shows the panel
 * and fills the bar toward a target of comboMaxTaps minus the combo-line upgrade. When the target
 * is reached, it triggers one coin explosion, counts a combo quest step and plays the completion
 * animations. The counter then decays each physics step, more slowly while on cooldown, and when
 * it reaches zero the panel hides and the cooldown clears.
 */
using Evolution;
using UnityEngine;
using UnityEngine.UI;

public class ComboLine : MonoBehaviour
{
  public GameObject comboPanel;
  private Animator comboPanelAnimator;

  public GameObject comboComplete;
  private Animator comboCompleteAnimator;
  public Image progressImage;
  public Text comboText;
  public Text comboProgressText;

  public GameObject comboValue;
  public Text comboValueText;
  private Animator comboValueAnimator;

  public int comboMaxTaps;
  public float comboEvosTapped;

  public bool isOnCooldown = false;

  private GameController _gameController;

  private void Start()
  {
    _gameController = GameController.instance;
    comboPanelAnimator = comboPanel.GetComponent<Animator>();
    comboCompleteAnimator = comboComplete.GetComponent<Animator>();
    comboValueAnimator = comboValue.GetComponent<Animator>();

    comboPanel.SetActive(comboEvosTapped > 0);
    comboComplete.SetActive(false);
    comboValue.SetActive(false);
  }

  void FixedUpdate()
  {
    // The panel opens only once the counter passes 1 but closes only at 0 or below, so values in
    // between keep its current state.
    if (!comboPanel.activeSelf && comboEvosTapped > 1)
    {
      comboPanel.SetActive(true);
    }
    if (comboPanel.activeSelf && comboEvosTapped <= 0)
    {
      isOnCooldown = false;
      comboPanelAnimator.Rebind();
      comboPanel.SetActive(false);
      comboText.gameObject.SetActive(true);
    }

    // The target is comboMaxTaps minus upgradeComboLine. For example, 20 taps with an upgrade of 5
    // gives 15, so a counter of 7.5 fills half the bar and shows 8/15.
    progressImage.fillAmount = comboEvosTapped / (comboMaxTaps - _gameController._dataManager.upgradesData.upgradeComboLine);
    comboProgressText.text = string.Format("{0}/{1}",
      Mathf.CeilToInt(comboEvosTapped),
      comboMaxTaps - _gameController._dataManager.upgradesData.upgradeComboLine);
    comboText.text = Localizator.GetLoc("ui_tapcombo_tap");

    // Clamping at the target makes the decay start from it. isOnCooldown makes the explosion and
    // quest count happen once per fill, until the counter drains to zero.
    if (comboEvosTapped >= comboMaxTaps - _gameController._dataManager.upgradesData.upgradeComboLine)
    {
      comboEvosTapped = comboMaxTaps - _gameController._dataManager.upgradesData.upgradeComboLine;

      if (!isOnCooldown)
      {
        _gameController.StartCoinExplosion();
        if (QuestManager.instance.GetCurrentQuestData().taskType == TaskType.combo && !_gameController._dataManager.questData.isQuestComplete)
        {
          _gameController._dataManager.questData.combosMade++;
          QuestManager.instance.RefreshValues();
        }
        // Rebinding restarts the animators when the completion objects are still shown from an
        // earlier combo.
        if (!comboComplete.activeSelf)
        {
          comboComplete.SetActive(true);
          comboValue.SetActive(true);
        }
        else
        {
          comboCompleteAnimator.Rebind();
          comboValueAnimator.Rebind();
        }
      }
      isOnCooldown = true;
      comboText.gameObject.SetActive(false);
    }

    // For example, a full target of 15 drains in 750 physics steps after a completed combo, or in
    // 300 steps at the faster rate.
    if (comboEvosTapped > 0)
    {
      // Backward counting
      if (isOnCooldown)
      {
        comboEvosTapped -= 0.02f;
      }
      else
      {
        comboEvosTapped -= 0.05f;
      }
    }
  }
}
