/*
 * Runs the weekly offer. Flags reset from Monday to Thursday. From Friday 16:00 local time,
 * players with evoMaxLevel above 6 get a 48-hour window stored in persisted offerData. Update
 * counts that window down each frame, and when it expires or the offer is claimed, CheckOffers
 * hides the button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OffersManager : MonoBehaviour
{

    public GameObject weeklyOfferButton;
    public Text weeklyOfferTimerText;

    public static OffersManager instance;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        CheckOffers();
    }

    private void Update()
    {
        if (PersistentDataManager.Instance.offerData.weeklyOfferShowed && !PersistentDataManager.Instance.offerData.weeklyOfferClaimed)
        {
            // Counts down by frame time only while this runs, so time spent with the app closed is
            // not subtracted here.
            PersistentDataManager.Instance.offerData.weeklyOfferTimeLeft -= Time.deltaTime;
            if (PersistentDataManager.Instance.offerData.weeklyOfferTimeLeft <= 0)
            {
                PersistentDataManager.Instance.offerData.weeklyOfferShowed = false;
                CheckOffers();
            }
            // Below one minute the timer uses SecondsToTimeFormat, and otherwise
            // SecondsToTimeFormatHM.
            if (PersistentDataManager.Instance.offerData.weeklyOfferTimeLeft < 60)
            {
                weeklyOfferTimerText.text = Evolution.Utils.SecondsToTimeFormat(PersistentDataManager.Instance.offerData.weeklyOfferTimeLeft);
            }
            else
            {
                weeklyOfferTimerText.text = Evolution.Utils.SecondsToTimeFormatHM(PersistentDataManager.Instance.offerData.weeklyOfferTimeLeft);
            }
        }
    }

    public void CheckOffers()
    {

        weeklyOfferButton.SetActive(false);

        // Uses local time. Monday to Thursday clear both flags, while Friday through Sunday keep
        // them.
        if (System.DateTime.Now.DayOfWeek >= DayOfWeek.Monday && System.DateTime.Now.DayOfWeek <= DayOfWeek.Thursday)
        {
            PersistentDataManager.Instance.offerData.weeklyOfferShowed = false;
            PersistentDataManager.Instance.offerData.weeklyOfferClaimed = false;
        }

        if (!PersistentDataManager.Instance.offerData.weeklyOfferClaimed)
        {
            if (PersistentDataManager.Instance.evoMaxLevel > 6)
            {
                if (System.DateTime.Now.DayOfWeek == DayOfWeek.Friday)
                {
                    if (System.DateTime.Now.Hour >= 16)
                    {
                        // Only the first check after Friday 16:00 starts the timer, so it runs to
                        // Sunday 16:00, and later calls keep the remaining time.
                        if (!PersistentDataManager.Instance.offerData.weeklyOfferShowed)
                        {
                            PersistentDataManager.Instance.offerData.weeklyOfferShowed = true;
                            PersistentDataManager.Instance.offerData.weeklyOfferTimeLeft = 48 * 60 * 60; //48 hours
                        }
                    }
                }

                // The button also stays visible on Saturday and Sunday while the window is open.
                if (PersistentDataManager.Instance.offerData.weeklyOfferShowed)
                {
                    weeklyOfferButton.SetActive(true);
                }
            }
        }
    }
}
