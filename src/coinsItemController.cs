/*
 * Drives the free-coins countdown in the coin shop. Start lifts the item texts to sorting order
 * 11. While the timer text is visible, Update measures the time since the moment stored as
 * LastTime against a delay that grows with freeCoinsStep. Until the delay passes it shows the
 * remaining minutes and seconds; after that it clears the text and enables this object's collider.
 */
using UnityEngine;
using System;

public class coinsItemController : MonoBehaviour
{
    public GameObject[] coinsItemImages;
    public GameObject[] coinsItemQuantities;
    public GameObject[] coinsItemPrices;
    public GameObject separator;
    public TextMesh timeText;
    private DateTime LastTime;

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < coinsItemQuantities.Length; i++)
        {
            coinsItemQuantities[i].GetComponent<Renderer>().sortingOrder = 11;
        }
        for (int i = 0; i < coinsItemPrices.Length; i++)
        {
            coinsItemPrices[i].GetComponent<Renderer>().sortingOrder = 11;
        }
        timeText.GetComponent<Renderer>().sortingOrder = 11;
    }

    // Update is called once per frame
    void Update()
    {
        if (timeText.gameObject.activeSelf)
        {
            LastTime = DateTime.Now;
            // With no stored time, DateTime.MinValue is used, so the delay has already passed.
            DateTime savedLastTime = DateTime.Parse(PlayerPrefs.GetString("LastTime", DateTime.MinValue.ToString()));
            TimeSpan difference = LastTime - savedLastTime;
            TimeSpan delayTime = calculateFreeCoinsDelayTime();
            TimeSpan differenceFromDelay = delayTime - difference;
            TimeSpan zero = new TimeSpan(0, 0, 0);
            if (TimeSpan.Compare(differenceFromDelay, zero) > 0)
            {
                // Example: a 1-minute delay with 20 s elapsed shows "Available in 00 : 40".
                timeText.text = "Available in " + differenceFromDelay.Minutes.ToString().PadLeft(2, '0') + " : " + differenceFromDelay.Seconds.ToString().PadLeft(2, '0');
            }
            else
            {
                timeText.text = string.Empty;
                gameObject.GetComponent<BoxCollider2D>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Steps 0–2 wait 1 minute, 3–4 wait 2, 5–6 wait 5, 7–8 wait 7, and 9 or more, or a negative
    /// step, wait 10.
    /// </summary>
    private TimeSpan calculateFreeCoinsDelayTime()
    {
        int freeCoinsStep = PlayerPrefs.GetInt("freeCoinsStep", 0);

        TimeSpan result;

        if (freeCoinsStep >= 0 && freeCoinsStep < 3)
        {
            result = new TimeSpan(0, 1, 0);
        }
        else if (freeCoinsStep >= 3 && freeCoinsStep < 5)
        {
            result = new TimeSpan(0, 2, 0);
        }
        else if (freeCoinsStep >= 5 && freeCoinsStep < 7)
        {
            result = new TimeSpan(0, 5, 0);
        }
        else if (freeCoinsStep >= 7 && freeCoinsStep < 9)
        {
            result = new TimeSpan(0, 7, 0);
        }
        else
        {
            result = new TimeSpan(0, 10, 0);
        }

        return result;
    }
}
