/*
 * Analytics calls that only format their arguments into one log line each through GameLog. The
 * module, parameter and item enums mark where an event came from and are printed by name.
 */
namespace Common
{
    public enum TrackingModule
    {
        /// <summary>
        /// Member names are printed as they stand by ToString, so the log shows these words.
        /// </summary>
        首页,
        英雄,
        首冲,
        福利,
        跟踪,
        其他
    }

    public enum TrackingParam
    {
        跟踪3级
    }

    // Analytics events: there is no analytics service, each event goes to the log.
    public static class DataTracking
    {
        public enum TrackingItem
        {
            SkillStudy
        }

        public static void SendBtnClickEvent(string name, TrackingModule module)
        {
            GameLog.Log(string.Format("Tracking click: {0} [{1}]", name, module));
        }

        public static void SendTrackingEvent(string name, TrackingParam param, TrackingModule module)
        {
            GameLog.Log(string.Format("Tracking event: {0} {1} [{2}]", name, param, module));
        }

        public static void PurchaseItem(TrackingItem item, int number, long price)
        {
            GameLog.Log(string.Format("Tracking purchase: {0} x{1} price {2}", item, number, price));
        }

        /// <summary>
        /// All five charge fields go into a single log line, in order.
        /// </summary>
        public static void StartChargeRequest(string orderId, string itemId, int money, int coins, string channel)
        {
            GameLog.Log(string.Format("Tracking charge: order {0} item {1} money {2} coins {3} channel {4}",
                                      orderId, itemId, money, coins, channel));
        }

        public static void ChargeSuccess(string orderId)
        {
            GameLog.Log("Tracking charge success: order " + orderId);
        }
    }
}
