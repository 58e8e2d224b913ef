/*
 * Holds one calendar day's references; UIDailyReward uses day as its table index and sets these
 * frames, colors, texts and the check mark.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDailyRewardWidget : MonoBehaviour 
{
    public int day;
    public GameObject frame_ac;
    public GameObject frame_in;
    public Color colorTaken;
    public Color colorCurrent;
    public Color colorNext;
    public Text dayText;
    public Text valueText;
    public Image rewardImage;
    public GameObject checkMark;
}
