/*
 * Editor-maintained asset that holds the codes and timestamp of the next scheduled update, and for
 * each capital upgrade the currency refunded for it. UpdateRefunds syncs the refunds with the
 * upgrades in the editor settings, SetRegularUpdate and the day helpers move the timestamp, and
 * NextUpdateDate renders it. UpdateRefunds and SetRegularUpdate end with SetAsDirty; the day
 * helpers do not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Services;
using Rendania.WorldMap;
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/SavesSupport")]
    public class SavesSupportConfig : SO
    {
        public string SupportUrl;
        public string currentWorldCode;
        public string currentGameCode;
        public long nextUpdateTimestamp = 0;
        public MetaCurrencyRef[] defaultGameRewards;
        public List<CapitalUpgradeRefund> upgradesRefunds;
        /// <summary>
        /// Adds nextUpdateTimestamp milliseconds to TimeService.Epoch, so the default 0 shows the
        /// epoch itself. The result is formatted as abbreviated weekday, day, abbreviated month,
        /// year and 24-hour time.
        /// </summary>
        public string NextUpdateDate =>
            TimeService.Epoch.AddMilliseconds(nextUpdateTimestamp).ToString("ddd dd MMM yyy HH':'mm");

        private void UpdateRefunds()
        {
            // Refunds are matched by upgrade name. A match has its refund replaced by the current
            // price, a missing one is appended, and refunds whose upgrade is no longer listed stay
            // in the list.
            foreach (CapitalUpgradeModel upgrade in Settings.LoadEditorSettings(false).capitalUpgrades)
            {
                var refund = GetRefundFor(upgrade.Name);
                if (refund != null)
                {
                    refund.SetRefund(upgrade.price);
                }
                else
                {
                    upgradesRefunds.Add(new CapitalUpgradeRefund(upgrade));
                }
            }

            SetAsDirty();
        }

        /// <summary>
        /// Returns the first refund with that name, or null when none matches.
        /// </summary>
        public CapitalUpgradeRefund GetRefundFor(string capitalUpgrade) =>
            upgradesRefunds.Find(ur => ur.capitalUpgrade == capitalUpgrade);

        public void SetRegularUpdate()
        {
            var now = DateTime.Now;
            // Day and month are not zero-padded.
            currentGameCode = $"G_{now.Day}_{now.Month}_{now.Year}";
            // Adds 14 days (1,209,600,000 ms) to the stored timestamp rather than to the current
            // time, so repeated calls keep stepping forward from the last schedule.
            nextUpdateTimestamp += (long) TimeSpan.FromDays(14).TotalMilliseconds;

            SetAsDirty();
        }

        private void AddDay() => nextUpdateTimestamp += (long) TimeSpan.FromDays(1).TotalMilliseconds;

        private void RemoveDay() => nextUpdateTimestamp -= (long) TimeSpan.FromDays(1).TotalMilliseconds;
    }

    [Serializable]
    public class CapitalUpgradeRefund
    {
        public string capitalUpgrade;
        public MetaCurrencyRef[] refund;

        public void SetRefund(MetaCurrencyRef[] price)
        {
            // Builds a new array from price, so the refund never shares the array instance with
            // the upgrade; a null price throws from Select.
            refund = price.Select(mc => mc).ToArray();
        }

        public CapitalUpgradeRefund(CapitalUpgradeModel upgrade)
        {
            capitalUpgrade = upgrade.Name;
            SetRefund(upgrade.price);
        }
    }
}
