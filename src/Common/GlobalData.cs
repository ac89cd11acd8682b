/*
 * Process-wide static state shared by the scripts: the current player, global objects, server URL,
 * platform and payment choice, and status flags. The local storage paths are built from Unity's
 * cache and persistent data folders.
 */
using System;
using DataObj;
using Payment;
using UnityEngine;

namespace Common
{
    public static class GlobalData
    {
        [Flags]
        public enum GameStatus
        {
            None = 0,
            InSystemNotice = 1
        }

        public static PlayerObj Player;
        public static GameObject GlobalGameObject;
        public static GameObject MessageController;
        public static bool AllowInteractive = true;
        public static string ServerUrl;
        public static string CurrentPlatformId = "duoku";
        public static PaymentType CurrentPaymentType = PaymentType.Duoku;
        public static GameStatus Status = GameStatus.None;

        public static string UnityCacheRoot
        {
            get { return Application.temporaryCachePath + "/UnityCache"; }
        }

        /// <summary>
        /// BundleManager reads and writes downloaded bundles under this folder.
        /// </summary>
        public static string BundleLocalRoot
        {
            get { return Application.persistentDataPath + "/Bundles"; }
        }

        /// <summary>
        /// True only when every bit of status is set; InStatus(None) is always true, since its mask
        /// is 0.
        /// </summary>
        public static bool InStatus(GameStatus status)
        {
            return (Status & status) == status;
        }
    }
}
