/*
 * Drives the first-run tutorial as a state machine on the saved tutorialStep, moving an animated
 * hand sprite with DOTween and setting the tutorial text for each step. SetState applies the
 * visuals and analytics event for the current step. TutorialForward increments the step and
 * applies it again, so the init and finish steps pass straight on to the next enum value. The hand
 * positions found in the two egg steps are kept in fields and reused by the merge step.
 */
using UnityEngine;
using DG.Tweening;
using Evolution;

public class Tutorial : MonoBehaviour {

    public GameObject tutorialHand;

    public Vector2 targetPosition = Vector2.one;
    public Vector2 targetPosition2 = Vector2.one;

    CreatureMover targetCreature;
    CreatureMover targetCreature2;

    GameController _gameController;
    PersistentDataManager _dataManager;

    /// <summary>
    /// Hides the whole tutorial object for players whose saved step is already disable.
    /// </summary>
    private void Start()
    {
        _gameController = GameController.instance;
        _dataManager = PersistentDataManager.Instance;

        if (_dataManager.tutorialStep == TutorialStep.disable)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resolves its own references because it can be called before Start has run.
    /// </summary>
    public void SetState()
    {
        if (_gameController == null)
        {
            _gameController = GameController.instance;
        }
        if (_dataManager == null)
        {
            _dataManager = PersistentDataManager.Instance;
        }

        switch (_dataManager.tutorialStep)
        {
            case TutorialStep.init:
                AnalyticsManager.instance.LogEvent("tutorial", -1);
                TutorialForward();
                break;

            case TutorialStep.clickEgg:

                AnalyticsManager.instance.LogEvent("tutorial", 1);
                _gameController._uiIngame.tutorialTextObject.SetActive(true);
                _gameController._uiIngame.tutorialText.text = Localizator.GetLoc("tutor_step_1");

                GameObject go;
                bool handPlaced = false;

                var creaturesArray = _gameController.creaturesArray;
                var width = creaturesArray.GetLength(0);
                var height = creaturesArray.GetLength(1);
                // Scans x then y for the first creature at level 0. The inner break leaves the y
                // loop, and the handPlaced check in the outer condition ends the scan. The hand is
                // aimed 0.3 to the right of and 0.4 below the creature's target position: a
                // creature at (1, 2) gives (1.3, 1.6).
                for (int x = 0; x < width && !handPlaced; x++)
                {
                    for (int y = 0; y < height; y++)
                    {
                        go = creaturesArray[x, y];
                        targetCreature = go.GetComponent<CreatureMover>();

                        if (targetCreature != null && targetCreature.creatureLevel == 0)
                        {
                            targetPosition = targetCreature.targetPosition;
                            targetPosition.x += 0.3f;
                            targetPosition.y -= 0.4f;

                            // The idle animation starts only after the half-second delay and the
                            // one-second move have both finished.
                            tutorialHand.transform.DOMove(targetPosition, 1f).SetEase(Ease.OutCubic)
                                .SetDelay(0.5f)
                                .OnComplete(() => {
                                    tutorialHand.GetComponent<Animator>().Play("TutorialHand_Idle");
                                });
                            handPlaced = true;
                            break;
                        }
                    }
                }                

                
                break;

            case TutorialStep.clickSecondEgg:

                AnalyticsManager.instance.LogEvent("tutorial", 2);
                _gameController._uiIngame.tutorialText.text = Localizator.GetLoc("tutor_step_2");

                GameObject go2;
                bool handPlaced2 = false;

                var creaturesArray2 = _gameController.creaturesArray;
                var width2 = creaturesArray2.GetLength(0);
                var height2 = creaturesArray2.GetLength(1);
                // Same search as the first egg step, but the result goes to targetPosition2 and
                // the move starts without a delay.
                for (int x = 0; x < width2 && !handPlaced2; x++)
                {
                    for (int y = 0; y < height2; y++)
                    {
                        go2 = creaturesArray2[x, y];
                        targetCreature2 = go2.GetComponent<CreatureMover>();

                        if (targetCreature2 != null && targetCreature2.creatureLevel == 0)
                        {
                            targetPosition2 = targetCreature2.targetPosition;
                            targetPosition2.x += 0.3f;
                            targetPosition2.y -= 0.4f;
                            tutorialHand.GetComponent<Animator>().Play("TutorialHand_Stop");
                            tutorialHand.transform.DOMove(targetPosition2, 1f)
                                .SetEase(Ease.OutCubic)
                                .OnComplete(() => {
                                    tutorialHand.GetComponent<Animator>().Play("TutorialHand_Idle");
                                });
                            handPlaced2 = true;
                            break;
                        }
                    }
                }
                
                break;

            case TutorialStep.mergeCreature:

                AnalyticsManager.instance.LogEvent("tutorial", 3);
                _gameController._uiIngame.tutorialText.text = Localizator.GetLoc("tutor_step_3");

                tutorialHand.GetComponent<Animator>().Play("TutorialHand_Stop");
                tutorialHand.transform.position = targetPosition2;
                // The hand restarts at the second egg's position and loops toward the first
                // without end, relying on both positions from the two egg steps. The DOKill in
                // clickShop is what stops this loop.
                tutorialHand.transform.DOMove(targetPosition, 1.3f)
                    .SetLoops(-1)
                    .SetEase(Ease.OutQuad);
                break;

            case TutorialStep.beforeClickShop:
                _gameController._uiIngame.tutorialTextObject.SetActive(false);
                tutorialHand.SetActive(false);

                // This is the first step at which PersistentDataManager.Save actually writes,
                // because Save skips every step below beforeClickShop.
                _gameController._dataManager.Save();

                break;

            case TutorialStep.clickShop:

                AnalyticsManager.instance.LogEvent("tutorial", 4);
                _gameController._uiIngame.tutorialText.text = Localizator.GetLoc("tutor_step_4");
                _gameController._uiIngame.tutorialTextObject.SetActive(true);

                tutorialHand.SetActive(true);
                tutorialHand.GetComponent<Animator>().Play("TutorialHand_Idle");
                tutorialHand.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "UI";

                // Kills the looping merge tween first; otherwise it would keep pulling the hand
                // away from the fixed shop-button position set next.
                tutorialHand.transform.DOKill();
                
                tutorialHand.transform.position = new Vector2(0.37f, -4.95f); //shop btn
                // Rotated 96 degrees about z, and drawn on the UI sorting layer set above.
                tutorialHand.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 96));

                break;


            case TutorialStep.finish:

                AnalyticsManager.instance.LogEvent("tutorial", -2);
                _gameController._uiIngame.tutorialTextObject.SetActive(false);
                tutorialHand.SetActive(false);

                // Saves before TutorialForward advances the step, so the file holds finish; the
                // step after it is written only by a later Save.
                _gameController._dataManager.Save();

                TutorialForward();
                break;

            case TutorialStep.disable:
                _gameController._uiIngame.tutorialTextObject.SetActive(false);
                tutorialHand.SetActive(false);
                break;

            default:
                _gameController._uiIngame.tutorialTextObject.SetActive(false);
                tutorialHand.SetActive(false);
                break;
        }
    }

    public void TutorialForward()
    {
        // Steps advance by ++, so the tutorial order is the declaration order of the TutorialStep
        // values.
        _dataManager.tutorialStep++;
        SetState();
    }
}
