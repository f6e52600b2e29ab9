using System;
using m3core.v3.type;
using UnityEngine;

namespace Modules.App.Domain
{
    /// <summary>
    /// The player's resources and progress. Times are milliseconds since the Unix epoch (UTC):
    /// TimeToFullRefillLives is the moment the lives are full again (0 when full),
    /// TimeToOpenNewLocation the moment the locked chapter opens (0 when none is pending).
    /// The timer methods return the time left as a DateTime counted from DateTime.MinValue, so
    /// the views print it with "mm:ss"; DateTime.MinValue means no timer runs. On that scale now
    /// is DateTime.MinValue (GetDateTimeNow), so a timer less now is the delay the push
    /// notifications take.
    /// </summary>
    public class Player
    {
        public const int MaxLives = 5;

        /// <summary>
        /// One life comes back every 20 minutes.
        /// </summary>
        public const long LifeRefillTime = 20L * 60L * 1000L;

        /// <summary>
        /// After the rate-us popup is closed, it is offered again a day later.
        /// </summary>
        public const long RatingDelayTime = 24L * 60L * 60L * 1000L;

        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private int _amountCoins;
        private int _amountLives;
        private int _amountPhizzwizards;
        private int _amountPowerupNet;
        private int _amountPowerupDreamTrumpet;
        private int _amountPowerupSnozzcumber;
        private int _amountPowerupFrobscottle;
        private int _amountPowerupCase;

        public int LastCompleteLevel;
        public int LastUnlockLevel;

        public long TimeToFullRefillLives;
        public long TimeToOpenNewLocation;
        public long TimeToNextRating;

        public bool HasHookLife;
        public bool IsRated;
        public bool IsFreeCoinsShowed;
        public bool IsLoggedFb;

        public Sprite FacebookAvatar;

        /// <summary>
        /// Raised whenever coins, lives, keys or a power-up balance change.
        /// </summary>
        public event Action ResourcesUpdated;

        public int AmountCoins { get { return _amountCoins; } set { _amountCoins = value; OnResourcesUpdated(); } }
        public int AmountLives { get { return _amountLives; } set { _amountLives = value; OnResourcesUpdated(); } }
        public int AmountPhizzwizards { get { return _amountPhizzwizards; } set { _amountPhizzwizards = value; OnResourcesUpdated(); } }
        public int AmountPowerupNet { get { return _amountPowerupNet; } set { _amountPowerupNet = value; OnResourcesUpdated(); } }
        public int AmountPowerupDreamTrumpet { get { return _amountPowerupDreamTrumpet; } set { _amountPowerupDreamTrumpet = value; OnResourcesUpdated(); } }
        public int AmountPowerupSnozzcumber { get { return _amountPowerupSnozzcumber; } set { _amountPowerupSnozzcumber = value; OnResourcesUpdated(); } }
        public int AmountPowerupFrobscottle { get { return _amountPowerupFrobscottle; } set { _amountPowerupFrobscottle = value; OnResourcesUpdated(); } }
        public int AmountPowerupCase { get { return _amountPowerupCase; } set { _amountPowerupCase = value; OnResourcesUpdated(); } }

        public long GetCurrentTime()
        {
            return (long)(DateTime.UtcNow - Epoch).TotalMilliseconds;
        }

        /// <summary>
        /// Now on the timers' scale: they count the time left from DateTime.MinValue.
        /// </summary>
        public DateTime GetDateTimeNow()
        {
            return DateTime.MinValue;
        }

        /// <summary>
        /// Takes one life; false when none is left. The first life lost from a full stock starts
        /// the refill timer, each further one adds one refill period to it.
        /// </summary>
        public bool RemoveLife()
        {
            UpdateTimerAndAmountLifes();

            if (_amountLives <= 0)
            {
                return false;
            }

            long now = GetCurrentTime();
            if (_amountLives >= MaxLives || TimeToFullRefillLives < now)
            {
                TimeToFullRefillLives = now;
            }
            TimeToFullRefillLives += LifeRefillTime;

            AmountLives = _amountLives - 1;
            return true;
        }

        /// <summary>
        /// Adds lives up to the maximum; each one added shortens the refill timer by one period.
        /// </summary>
        public void AddLifes(int numberLifes)
        {
            UpdateTimerAndAmountLifes();

            int lives = Math.Min(MaxLives, _amountLives + numberLifes);
            TimeToFullRefillLives = lives >= MaxLives ? 0 : TimeToFullRefillLives - (lives - _amountLives) * LifeRefillTime;
            AmountLives = lives;
        }

        /// <summary>
        /// Gives back the lives whose refill period has passed and returns the time left until the
        /// next one, or DateTime.MinValue when the lives are full.
        /// </summary>
        public DateTime UpdateTimerAndAmountLifes()
        {
            if (_amountLives >= MaxLives)
            {
                TimeToFullRefillLives = 0;
                return DateTime.MinValue;
            }

            // Lives below the maximum with no timer (set directly): the refill starts now.
            if (TimeToFullRefillLives == 0)
            {
                TimeToFullRefillLives = GetCurrentTime() + (MaxLives - _amountLives) * LifeRefillTime;
            }

            long left = TimeToFullRefillLives - GetCurrentTime();
            if (left <= 0)
            {
                TimeToFullRefillLives = 0;
                AmountLives = MaxLives;
                return DateTime.MinValue;
            }

            int missing = (int)((left + LifeRefillTime - 1) / LifeRefillTime);
            int lives = MaxLives - missing;
            if (lives > _amountLives)
            {
                AmountLives = lives;
            }

            long toNextLife = left - (missing - 1) * LifeRefillTime;
            return DateTime.MinValue.AddMilliseconds(toNextLife);
        }

        /// <summary>
        /// Time left until the locked chapter opens, or DateTime.MinValue when none is pending or
        /// the time has passed (DataService then opens it).
        /// </summary>
        public DateTime UpdateTimerToUnlockLocation()
        {
            if (TimeToOpenNewLocation == 0)
            {
                return DateTime.MinValue;
            }

            long left = TimeToOpenNewLocation - GetCurrentTime();
            return left <= 0 ? DateTime.MinValue : DateTime.MinValue.AddMilliseconds(left);
        }

        public void UpdateTimerToRating()
        {
            TimeToNextRating = GetCurrentTime() + RatingDelayTime;
        }

        public bool HasPowerupBalance(TypePower typePower)
        {
            return GetPowerupBalance(typePower) > 0;
        }

        /// <summary>
        /// Takes one of the given power-up; nothing for a plain move or an empty balance.
        /// </summary>
        public void DedactedPowerupBalance(TypePower typePower)
        {
            if (!HasPowerupBalance(typePower))
            {
                return;
            }

            switch (typePower)
            {
                case TypePower.POWER_UP_NET:
                    AmountPowerupNet--;
                    break;
                case TypePower.POWER_UP_TRUMPET:
                case TypePower.POWER_UP_TRUMPET_HOR:
                case TypePower.POWER_UP_TRUMPET_VER:
                    AmountPowerupDreamTrumpet--;
                    break;
                case TypePower.POWER_UP_FROBSCOTTLE:
                    AmountPowerupFrobscottle--;
                    break;
                case TypePower.POWER_UP_SNOZZCUMBER:
                    AmountPowerupSnozzcumber--;
                    break;
                case TypePower.POWER_UP_CASE:
                    AmountPowerupCase--;
                    break;
            }
        }

        private int GetPowerupBalance(TypePower typePower)
        {
            switch (typePower)
            {
                case TypePower.POWER_UP_NET:
                    return _amountPowerupNet;
                case TypePower.POWER_UP_TRUMPET:
                case TypePower.POWER_UP_TRUMPET_HOR:
                case TypePower.POWER_UP_TRUMPET_VER:
                    return _amountPowerupDreamTrumpet;
                case TypePower.POWER_UP_FROBSCOTTLE:
                    return _amountPowerupFrobscottle;
                case TypePower.POWER_UP_SNOZZCUMBER:
                    return _amountPowerupSnozzcumber;
                case TypePower.POWER_UP_CASE:
                    return _amountPowerupCase;
            }
            return 0;
        }

        private void OnResourcesUpdated()
        {
            if (ResourcesUpdated != null)
            {
                ResourcesUpdated();
            }
        }
    }
}
