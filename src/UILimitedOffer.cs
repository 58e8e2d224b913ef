/*
 * Shows the starter offer's remaining time in hours, minutes and seconds, rewriting the text every
 * frame from the persistent offer data.
 */
using Evolution;
using UnityEngine;
using UnityEngine.UI;

public class UILimitedOffer : MonoBehaviour
{
    public Text timerText;

    void Start()
    {
    }

    public void OnPressed()
    {
    }


    public void CheckOffer()
    {
    }

    private void Update()
    {
        timerText.text = Utils.SecondsToTimeFormatHMS(PersistentDataManager.Instance.offerData.starterOfferTimeLeft);
    }
}
