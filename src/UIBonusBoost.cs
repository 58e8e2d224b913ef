using UnityEngine;

/// <summary>
/// Controller of an on-field bonus: a use starts the coin boost of the creatures and a cooldown;
/// when the cooldown ends the bonus shows again. Gems end the cooldown early.
/// </summary>
public class UIBonusBoost : MonoBehaviour
{
    public BoostEntity boostEntity;
    public float cooldown = 300f;
    public float timeLeft;

    void Update()
    {
        if (timeLeft > 0)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0)
            {
                EndCooldown();
            }
        }
    }

    public void OnBonusUse()
    {
        foreach (GameObject creature in GameController.instance.creaturesArray)
        {
            if (creature != null)
            {
                creature.GetComponent<CreatureMover>().coinBoostStartTime = Time.time;
            }
        }
        timeLeft = cooldown;
    }

    /// <summary>
    /// One gem per started two minutes of the cooldown, as UIMessageSpeedUp shows it.
    /// </summary>
    public void SpeedUpBonus()
    {
        PersistentDataManager.Instance.GemsSpend(Mathf.CeilToInt(timeLeft / 120f));
        GameController.instance._uiIngame.RefreshGemsValue();
        EndCooldown();
    }

    void EndCooldown()
    {
        timeLeft = 0;
        boostEntity.gameObject.SetActive(true);
    }
}
