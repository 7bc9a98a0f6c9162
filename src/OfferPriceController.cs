/*
 * Decides whether the shared discount offer is running and applies it to prices. One lazily
 * created instance holds the fixed start and expiry times. The offer counts as live only after the
 * start, before expiry, and while the PrefHelper flag is set. Reaching expiry clears that flag.
 */
using System;
using UnityEngine;
public class OfferPriceController
{
    static OfferPriceController _instance = null;

	private DateTime ExpireyDate = new DateTime(2015,09,20,00,00,00,00);
    private DateTime StartDate = new DateTime(2015, 09, 05, 16, 40, 00, 00);

    public static OfferPriceController Instance()
    {
        if (_instance == null)
        {
            _instance = new OfferPriceController();
        }
        return _instance;
    }

    public int ApplyOffer(int price)
    {
        if(!IsExpired())
        {
            // Integer arithmetic truncates the 20 percent cut, so 99 gives 99 - 1980/100 = 99 - 19
            // = 80.
            price = (int)(price - ((price * 20) / 100));
        }
        return price;
    }

    public bool IsExpiredForNotification()
    {
        bool expired = true;
        // Unlike IsExpired, this skips the start-time check, so it can report the offer live
        // before it begins.
        if(PrefHelper.IsDiscountOfferActive())
        {
            if (((ExpireyDate.Ticks) - DateTime.Now.Ticks) > 0)
            {
                expired = false;
            }
            else
            {
                expired = true;
                // Clearing the flag makes every later call of either check return expired.
                PrefHelper.SetDiscountOfferInactive();
            }
        }
        return expired;
    }
    public bool IsExpired()
    {
        bool expired = true;
        if (DateTime.Now.Ticks > StartDate.Ticks)
        {
            if (PrefHelper.IsDiscountOfferActive())
            {
                if (((ExpireyDate.Ticks) - DateTime.Now.Ticks) > 0)
                {
                    expired = false;
                }
                else
                {
                    expired = true;
                    PrefHelper.SetDiscountOfferInactive();
                }
            }
        }else
        {
            Debug.Log("--- not time yet");
    }
        return expired;
    }

    public long GetExpireyDate()
    {
        DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // Converts the local expiry to UTC, then to whole milliseconds since the Unix epoch, with
        // fractions truncated.
        long millisecondsFromEpoch = (long)ExpireyDate.ToUniversalTime().Subtract(origin).TotalMilliseconds;
        return millisecondsFromEpoch;
    }
    public long GetStartDate()
    {
        DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        long millisecondsFromEpoch = (long)StartDate.ToUniversalTime().Subtract(origin).TotalMilliseconds;
        return millisecondsFromEpoch;
    }
    public int GetDaysLeft()
    {
        int daysLeft = 0;
        // TimeSpan.Days counts only whole days, so 2.9 days remaining gives 2.
        daysLeft = ExpireyDate.ToUniversalTime().Subtract(DateTime.Now).Days;
        return daysLeft;
    }

}
