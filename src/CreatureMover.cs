/*
 * Drives one creature or egg on the play field. It wanders between random points inside
 * worldBounds using DOTween moves, earns coins over time, and reacts to taps and drags through
 * Unity's mouse callbacks. Update pays passive income on a timer scaled by CPScurrent, which reads
 * upgrade levels from the game controller's data manager on every read. Tapping an egg (level 0)
 * replaces it with a newly spawned creature. Tapping a creature pays tap income and feeds quests,
 * tasks and the combo meter, while a drag carries it under the pointer and hands it to
 * GameController.CheckFuse on release. The pauseMovement countdown, shared by Update, OnMouseUp,
 * SetNewTarget and StopMovement, decides when a paused tween resumes and when the next target is
 * picked.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using Evolution;

public class CreatureMover : MonoBehaviour
{
    /// <summary>
    /// Area whose bounds supply the random targets picked in SetNewTarget.
    /// </summary>
    public Collider2D worldBounds;
    public GameObject moveFX;
    public Animator bodyAnimator;
    public GameObject coinPrefab1;
    public GameObject coinPrefab10;
    public int creatureLevel;
    int creatureWorld;
    public int creatureId;
    /// <summary>
    /// Base income per second before world upgrade bonuses; CPScurrent multiplies it.
    /// </summary>
    public float coinsPS = 0.5f;

    /// <summary>
    /// Income per second is coinsPS times 1 plus a percent bonus. For each world from the
    /// creature's own world up to world 7, the bonus adds that world's upgrade level times its
    /// step. Levels 0–6 count worlds 1–7, levels 7–12 count worlds 2–7, and so on, while levels 43
    /// and above get no bonus. Example: level 8 with upgradeWorld2 = 3 and step 5, others 0, gives
    /// 1 + 15/100 = 1.15, so 0.5 × 1.15 = 0.575.
    /// </summary>
    public float CPScurrent
    {
        get
		{
            // The lazy lookup lets the property work even if it is read before Start has run.
            if (_gameController == null) _gameController = GameController.instance;
            float coins = 1;
            if (creatureLevel < 7)
            {
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld1 * (float)_gameController._dataManager.upgradesData.upgradeWorld1Step) / 100f;
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld2 * (float)_gameController._dataManager.upgradesData.upgradeWorld2Step) / 100f;
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld3 * (float)_gameController._dataManager.upgradesData.upgradeWorld3Step) / 100f;
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld4 * (float)_gameController._dataManager.upgradesData.upgradeWorld4Step) / 100f;
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld5 * (float)_gameController._dataManager.upgradesData.upgradeWorld5Step) / 100f;
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld6 * (float)_gameController._dataManager.upgradesData.upgradeWorld6Step) / 100f;
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld7 * (float)_gameController._dataManager.upgradesData.upgradeWorld7Step) / 100f;
            }
            if (creatureLevel < 13 && creatureLevel >= 7)
            {
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld2 * (float)_gameController._dataManager.upgradesData.upgradeWorld2Step) / 100f;
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld3 * (float)_gameController._dataManager.upgradesData.upgradeWorld3Step) / 100f;
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld4 * (float)_gameController._dataManager.upgradesData.upgradeWorld4Step) / 100f;
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld5 * (float)_gameController._dataManager.upgradesData.upgradeWorld5Step) / 100f;
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld6 * (float)_gameController._dataManager.upgradesData.upgradeWorld6Step) / 100f;
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld7 * (float)_gameController._dataManager.upgradesData.upgradeWorld7Step) / 100f;
            }
            if (creatureLevel < 19 && creatureLevel >= 13)
            {
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld3 * (float)_gameController._dataManager.upgradesData.upgradeWorld3Step) / 100f;
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld4 * (float)_gameController._dataManager.upgradesData.upgradeWorld4Step) / 100f;
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld5 * (float)_gameController._dataManager.upgradesData.upgradeWorld5Step) / 100f;
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld6 * (float)_gameController._dataManager.upgradesData.upgradeWorld6Step) / 100f;
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld7 * (float)_gameController._dataManager.upgradesData.upgradeWorld7Step) / 100f;
            }
            if (creatureLevel < 25 && creatureLevel >= 19)
            {
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld4 * (float)_gameController._dataManager.upgradesData.upgradeWorld4Step) / 100f;
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld5 * (float)_gameController._dataManager.upgradesData.upgradeWorld5Step) / 100f;
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld6 * (float)_gameController._dataManager.upgradesData.upgradeWorld6Step) / 100f;
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld7 * (float)_gameController._dataManager.upgradesData.upgradeWorld7Step) / 100f;
            }
            if (creatureLevel < 31 && creatureLevel >= 25)
            {
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld5 * (float)_gameController._dataManager.upgradesData.upgradeWorld5Step) / 100f;
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld6 * (float)_gameController._dataManager.upgradesData.upgradeWorld6Step) / 100f;
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld7 * (float)_gameController._dataManager.upgradesData.upgradeWorld7Step) / 100f;
            }
            if (creatureLevel < 37 && creatureLevel >= 31)
            {
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld6 * (float)_gameController._dataManager.upgradesData.upgradeWorld6Step) / 100f;
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld7 * (float)_gameController._dataManager.upgradesData.upgradeWorld7Step) / 100f;
            }
            if (creatureLevel < 43 && creatureLevel >= 37)
            {
                coins += ((float)_gameController._dataManager.upgradesData.upgradeWorld7 * (float)_gameController._dataManager.upgradesData.upgradeWorld7Step) / 100f;
            }
            // The result is stored in the backing field on every read, so a value given to the
            // setter lasts only until the next read.
            cPScurrent = coinsPS * coins;
            return cPScurrent;
		}
        set
		{
            cPScurrent = value;
        }
    }
    float cPScurrent;
    float coinSpawnTime;
    float coinSpawnCooldown;
    /// <summary>
    /// While this is nonzero, Update pays passive income every 0.2 s instead of every 3 s. Update
    /// resets it to 0 once coinBoostDuration seconds have passed since it.
    /// </summary>
    public float coinBoostStartTime = 0;
    float coinBoostDuration = 5f;

    public Vector2 targetPosition;

    public GameObject[] parts;

    float moveDuration;
    float pauseMovement;
    /// <summary>
    /// True during the fast first move into a new world; OnMouseUp and OnMouseDrag ignore input
    /// while it is set.
    /// </summary>
    bool isTransferring;
    bool isDragging;
    /// <summary>
    /// World position of the press, used by OnMouseDrag to tell a drag from a tap.
    /// </summary>
    Vector2 pickupPoint;
    /// <summary>
    /// Lets SetNewTarget treat its first call differently: fixed tutorial spots, staying in place,
    /// or the transfer move.
    /// </summary>
    bool firstSpawn = true;
    /// <summary>
    /// Scale captured in Start; a drag enlarges to 1.3 times its x, and release tweens back to it.
    /// </summary>
    Vector2 baseScale;    
    private GameController _gameController;
    void Start()
    {
        _gameController = GameController.instance;
        // Integer division happens before FloorToInt, so level 1–6 gives 0 and level 7 gives 1. An
        // egg (level 0) gives -1/6 = 0 because C# truncates toward zero. The result is the row
        // index into creaturesArray.
        creatureWorld = Mathf.FloorToInt((creatureLevel - 1) / 6);
        // Parts stay hidden until StartDelay shows them 0.25 s later, while Body_Appear plays.
        foreach (GameObject part in parts) part.SetActive(false);
        StartCoroutine(StartDelay());
        bodyAnimator.Play("Body_Appear");
        SetNewTarget();
        
        coinSpawnTime = Time.time;
        baseScale = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        
        // The next step is decided only once the creature has reached its target and is not being
        // held.
        if (!isDragging && Vector2.Distance(transform.position, targetPosition) < 0.01)
        {
            // Normal wandering resumes only after both tutorial eggs were tapped and the first
            // merge happened, and after the pause countdown has run out.
            if (_gameController._dataManager.firstEggClicked && _gameController._dataManager.secondEggClicked && _gameController._dataManager.mergedFirstTime && pauseMovement <= 0)
            {
                SetNewTarget();
            }
            else
            {
                // Otherwise the idle creature nudges the tutorial. Before the first egg tap it
                // sets the initial tutorial state. At the click-egg step it advances the tutorial
                // once a second egg (creatureId above 0) is waiting to be tapped.
                if (_gameController._dataManager.tutorialStep == TutorialStep.init && _gameController._dataManager.firstEggClicked == false)
				{
                    _gameController._tutorial.SetState();
				}

                if (_gameController._dataManager.tutorialStep == TutorialStep.clickEgg && creatureId > 0 && _gameController._dataManager.secondEggClicked == false)
                    _gameController._tutorial.TutorialForward();
            }
        }

        pauseMovement -= Time.deltaTime;

        // Resumes a tween paused by OnMouseUp once the countdown ends; clamping to 0 keeps the
        // value from drifting further negative.
        if (pauseMovement <= 0)
        {
            pauseMovement = 0;
            transform.DOPlay();
        }

        // The amount added is CPScurrent times the cooldown, so income per second stays CPScurrent
        // either way. For example, a CPS of 0.5 pays 1.5 every 3 s, or 0.1 every 0.2 s during a
        // boost.
        if (coinBoostStartTime > 0)
        {
            coinSpawnCooldown = 0.2f;
        }
        else
        {
            coinSpawnCooldown = 3f;
        }

        // Eggs earn nothing, and neither does any creature before the tutorial passes the
        // click-egg step.
        if (Time.time - coinSpawnTime >= coinSpawnCooldown && creatureLevel > 0 && _gameController._dataManager.tutorialStep > TutorialStep.clickEgg)
        {
            _gameController.AddCoins(CPScurrent * coinSpawnCooldown);
            coinSpawnTime = Time.time;
            GameObject coin = Instantiate(coinPrefab1, transform.position, Quaternion.identity, transform.parent);
            Destroy(coin, 2);
        }

        if (Time.time - coinBoostStartTime >= coinBoostDuration)
        {
            coinBoostStartTime = 0;
        }
    }

    /// <summary>
    /// Burst payout for this creature that returns the amount shown; eggs return 0. The multiplier
    /// coeff is the combo's maximum taps plus 5 per current world index, so 10 taps in world 2
    /// gives 20. With CPS 0.5 and upgradeComboMult 5, the call adds 20 × 0.5 × 1.5 = 15.
    /// </summary>
    public float CoinExplode()
    {
        if (creatureLevel == 0) return 0;
        
        int coeff = _gameController._uiIngame.uiCombo.comboMaxTaps + 5 * _gameController.currentWorld;
        for (int x = 0; x < 5; x++)
        {
            GameObject coin = Instantiate(coinPrefab1, transform.position, Quaternion.identity, transform.parent);
            Destroy(coin, 2);
        }
        GameObject highlight = Instantiate(_gameController.highlightFX, transform.position, Quaternion.identity, transform);
        Destroy(highlight, 5);
        _gameController.AddCoins(coeff * CPScurrent * (1 + PersistentDataManager.Instance.upgradesData.upgradeComboMult / 10f));
        // The returned and displayed figure also applies the x2 boost while boostX2Cooldown is
        // positive. It then applies the gold DNA factor 1 + goldDNAActive × (GOLD_DNA_MULTIPLIER +
        // upgradeDNABonus) / 100, on top of the amount passed to AddCoins.
        var incomeAdded = _gameController._dataManager.boostX2Cooldown > 0 ? coeff * CPScurrent * 2f * (1 + PersistentDataManager.Instance.upgradesData.upgradeComboMult / 10f) : coeff * CPScurrent * (1 + PersistentDataManager.Instance.upgradesData.upgradeComboMult / 10f);
        incomeAdded *= 1 + _gameController._dataManager.goldDNAActive * (_gameController.GOLD_DNA_MULTIPLIER + PersistentDataManager.Instance.upgradesData.upgradeDNABonus) / 100f;
        ShowCoinsText(incomeAdded, true);

        return incomeAdded;
    }

    /// <summary>
    /// Spawns a floating "+amount" label at the creature, moves it into the UI fx container while
    /// keeping its world position, and removes it after 2 s.
    /// </summary>
    private void ShowCoinsText(float coinsToShow, bool whiteColor = false)
    {
        GameObject fx = Instantiate(_gameController.coinTextFX);
        fx.transform.position = transform.position;
        fx.transform.SetParent(_gameController._uiIngame.fxContainer.transform, true);
        // Reset after reparenting, because SetParent with worldPositionStays true alters local
        // scale to keep the world size.
        fx.GetComponent<RectTransform>().localScale = Vector3.one;
        fx.GetComponentInChildren<Text>().text = "+" + Utils.RoundNumber(coinsToShow);
        if (whiteColor) fx.GetComponentInChildren<Text>().color = Color.white;
        Destroy(fx, 2);
    }

    /// <summary>
    /// Raycasts all event-system targets under the pointer and reports true if any of them sits on
    /// layer 5, Unity's built-in UI layer.
    /// </summary>
    private bool IsPointerOverUI()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        foreach (RaycastResult res in results)
        {
            if (res.gameObject.layer == 5) return true;
        }
        return false;
    }
    /// <summary>
    /// Input handlers bail out while the controller counts any open UI (isGui above 0).
    /// </summary>
    private bool IsUiActive()
	{
        return _gameController.isGui > 0;
    }
    void OnMouseDown()
    {
        if (IsUiActive()) return;

        // Recorded for every press, creatures included, so OnMouseDrag can measure movement from
        // here.
        pickupPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // Only eggs react to the press itself; creatures handle taps on release in OnMouseUp.
        if (creatureLevel == 0)
        {            
            SoundManager.Instance.PlayRandom("bubble_click_0", 5);
            Vector2 eggPos = transform.position;
            _gameController.creaturesArray[creatureWorld, creatureId] = null;
            // Destroy is deferred to the end of the frame, so the rest of this block still runs.
            // The grid slot is cleared and the saved world-0 slot is marked -1 before the new
            // creature spawns at the egg's position.
            Destroy(gameObject);
            _gameController._dataManager.worldData[0].creaturesNum--;
            _gameController._dataManager.worldData[0].creaturesArray[creatureId].level = -1;
            _gameController.SpawnCreature(CalcSpawnLevel(), eggPos);

            // The second-egg check comes first so that the tap which sets firstEggClicked below
            // does not also count as the second egg.
            if (_gameController._dataManager.firstEggClicked && !_gameController._dataManager.secondEggClicked)
            {
                _gameController._dataManager.secondEggClicked = true;
                _gameController._tutorial.TutorialForward();
            }
            if (!_gameController._dataManager.firstEggClicked)
            {
                _gameController._dataManager.firstEggClicked = true;
                _gameController._dataManager.spawnTimeLeft = 0;
            }

            // Egg quests count taps only once evoMaxLevel has reached 2.
            if(QuestManager.instance.GetCurrentQuestData().taskType == TaskType.eggs && 
                !_gameController._dataManager.questData.isQuestComplete && 
                _gameController._dataManager.evoMaxLevel >= 2)
			{
                _gameController._dataManager.questData.eggsClicked ++;
                QuestManager.instance.RefreshValues();
			}
            _gameController._dataManager.taskData.eggsAwakened++;
            UITask.instance.RefreshValues();

            return;
        }
    }

    /// <summary>
    /// Picks the level hatched from an egg. Integer Random.Range excludes its upper bound, so a
    /// total egg quality q gives a level from 1 to q + 1; q = 2 gives 1, 2 or 3. The level is
    /// capped at 6 when worldData[1] is full, and at one above evoMaxLevel. With no egg quality the
    /// result is always 1.
    /// </summary>
    public int CalcSpawnLevel()
	{
        if (_gameController._dataManager.upgradesData.eggQuality + _gameController._dataManager.upgradesData.eggQualityEpic >= 1)
        {
            int newLevel = Random.Range(1, _gameController._dataManager.upgradesData.eggQuality + _gameController._dataManager.upgradesData.eggQualityEpic + 2);
            
            if(newLevel > 6 && _gameController._dataManager.worldData[1].creaturesNum >= _gameController._dataManager.maxCreaturesNum)
			{
                newLevel = 6;
			}
            if(newLevel > _gameController._dataManager.evoMaxLevel + 1)
			{
                newLevel = _gameController._dataManager.evoMaxLevel + 1;
			}
            return newLevel;
        }
        return 1;
	}

    void OnMouseUp()
    {
        if (IsUiActive()) return;

        if (isTransferring) return;
        // A released drag picks a new target but pauses its tween at once. Update resumes the
        // tween when pauseMovement, set to 1 below, runs out.
        if (isDragging)
        {            
            SetNewTarget();
            transform.DOPause();
            foreach (Renderer mRenderer in GetComponentsInChildren<Renderer>())
            {
                mRenderer.sortingLayerName = "Creatures";
            }
        }
        else
        {
            // The x10 roll succeeds with a chance of 5% plus 1% per upgradex10chance level, so 3
            // levels give 8%. Tap income is CPScurrent times 1 or 10, times 1 + tapPower/10. With
            // CPS 0.5, a x10 roll and tapPower 2, that is 0.5 × 10 × 1.2 = 6.
            bool isRegularTap = Random.value > (0.05f + 0.01f*_gameController._dataManager.upgradesData.upgradex10chance);
            float coinsUp = (CPScurrent * (isRegularTap ? 1 : 10)) * (1 + _gameController._dataManager.upgradesData.tapPower / 10f);
            _gameController.AddCoins(coinsUp);
            // As in CoinExplode, the shown amount applies the x2 boost and the gold DNA factor;
            // white text marks a x10 tap.
            var incomeAdded = _gameController._dataManager.boostX2Cooldown > 0 ? coinsUp*2f : coinsUp;
            incomeAdded *= 1 + _gameController._dataManager.goldDNAActive * (_gameController.GOLD_DNA_MULTIPLIER + PersistentDataManager.Instance.upgradesData.upgradeDNABonus) / 100f;
            ShowCoinsText(incomeAdded, !isRegularTap);
            if (bodyAnimator.gameObject.activeSelf) bodyAnimator.Play("Body_Click", 0, 0f);
            transform.DOPause();
            GameObject coin = Instantiate(coinPrefab1, transform.position, Quaternion.identity, transform.parent);
            Destroy(coin, 2);
            SoundManager.Instance.Play("creature_click");

            if(QuestManager.instance.GetCurrentQuestData().taskType == TaskType.clicks &&
                !_gameController._dataManager.questData.isQuestComplete)
			{
                _gameController._dataManager.questData.evosClicked ++;
                QuestManager.instance.RefreshValues();
			}
            _gameController._dataManager.taskData.evosTapped++;
            UITask.instance.RefreshValues();

            // Each tap adds 0.9 to the combo meter unless the combo is cooling down.
            if(!_gameController._uiIngame.uiCombo.isOnCooldown)
                _gameController._uiIngame.uiCombo.comboEvosTapped += 0.9f;
        }
        // Both a drag release and a tap hold the creature for 1 s, and CheckFuse receives it in
        // either case.
        pauseMovement = 1f;
        isDragging = false;
        _gameController.isDraggingCreature = isDragging;
        _gameController.CheckFuse(gameObject);
        transform.DOScale(baseScale.x, 0.15f);
    }

    void OnMouseDrag()
    {
        if (IsUiActive()) return;

        if (isTransferring) return;
        // Dragging is disabled until the tutorial reaches the merge step.
        if (_gameController._dataManager.tutorialStep < TutorialStep.mergeCreature) return;
        if (isDragging == false)
        {
            // A drag starts only after the pointer moves more than 0.1 world units from the press,
            // so small jitter during a tap stays a tap.
            if (Vector2.Distance(pickupPoint, Camera.main.ScreenToWorldPoint(Input.mousePosition)) > 0.1f)
            {
                isDragging = true;
                _gameController.isDraggingCreature = isDragging;
                foreach (Renderer mRenderer in GetComponentsInChildren<Renderer>())
                {
                    mRenderer.sortingLayerName = "Creatures_Front";
                }
                // Killing the move tween stops wandering, so only the pointer sets the position.
                // The renderers draw on the front sorting layer, and the creature grows by 30%.
                transform.DOKill();
                transform.DOScale(baseScale.x * 1.3f, 0.2f);
            }
        }
        else
        {
            transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
            
        }
        
    }

    /// <summary>
    /// Chooses where the creature goes next and starts a DOTween move there.
    /// </summary>
    public void SetNewTarget()
    {        
        moveFX.SetActive(false);
        // Before the click-egg tutorial step nothing moves. On the first call, eggs with id 0 and
        // 1 are placed at fixed spots; other calls do nothing.
        if (_gameController._dataManager.tutorialStep < TutorialStep.clickEgg)
        {
            if(firstSpawn && creatureLevel == 0)
			{
                if(creatureId == 0)
				{
                    targetPosition = new Vector2(-1.19f, 0.82f);
                    transform.position = targetPosition;
				}
                if (creatureId == 1)
                {
                    targetPosition = new Vector2(1.48f, -0.10f);
                    transform.position = targetPosition;
                }
                firstSpawn = false;
            }            
            return;
        }
        pauseMovement = Random.Range(1f, 5f);

        // Integer Random.Range gives 3 to 9 s. Eggs take 18 s, and levels 1–6 take 18 / level with
        // integer division, so level 4 takes 4 s and level 5 takes 3 s.
        moveDuration = Random.Range(3, 10);
        if (creatureLevel == 0) moveDuration = 18;
        if (creatureLevel <= 6 && creatureLevel > 0) moveDuration = 18 / creatureLevel;

        // On the first call the creature stays where it spawned and waits 1–2 s; later calls pick
        // a random point inside worldBounds.
        if (firstSpawn)
        {

            targetPosition = transform.position;
            pauseMovement = Random.Range(1f, 2f);

        }
        else
        {
            targetPosition = Utils.RandomPointInBox(worldBounds.bounds.center, worldBounds.bounds.size);
        }

        transform.DOKill();
        // The first creature reached in a world, other than level 1, instead makes a quick eased 1
        // s move to a random point. isTransferring then blocks taps and drags until the next
        // SetNewTarget call clears it.
        if (Utils.IsCreatureFirstInWorld(creatureLevel) && firstSpawn && creatureLevel != 1)
        {
            isTransferring = true;
            pauseMovement = 2;
            moveDuration = 1;
            targetPosition = Utils.RandomPointInBox(worldBounds.bounds.center, worldBounds.bounds.size);
            transform.DOMove(targetPosition, moveDuration).SetEase(Ease.InQuad);
        }
        else
        {
            isTransferring = false;
            transform.DOMove(targetPosition, moveDuration);
        }

        // The move effect is hidden at the start of each call and shown only for moves after the
        // first.
        if (!firstSpawn) moveFX.SetActive(true);
        firstSpawn = false;
    }

    /// <summary>
    /// Stops the current move and holds the creature through 1 s of pauseMovement; ResumeMovement
    /// starts a fresh move through SetNewTarget.
    /// </summary>
    public void StopMovement()
    {
        transform.DOKill();
        pauseMovement = 1;
    }
    public void ResumeMovement()
    {
        SetNewTarget();
    }

    IEnumerator StartDelay()
    {
        yield return new WaitForSeconds(0.25f);
        foreach (GameObject part in parts) part.SetActive(true);
    }
}
