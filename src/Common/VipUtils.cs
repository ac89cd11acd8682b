/*
 * Looks up VIP-level bonuses from configuration. Every getter appends the current player's Vip
 * level to a table path under main/vip and returns that entry, so each result follows the level at
 * call time and nothing is cached. For example, at Vip 3 the arena getter reads
 * main/vip/vipArenaMap/3.
 */
namespace Common
{
	public class VipUtils
	{
        /// <summary>
        /// vip英雄增加上限key
        /// </summary>
        public static int GetExtraHeroNum() {
            return ConfigUtil.GetConfig<int>("main/vip/vipLvlExtraHeroMap/" + GlobalData.Player.Vip);
        }

        /// <summary>
        /// Uses the same per-level lookup against the hermetistVIPLvlLimit table, read as an int.
        /// </summary>
        public static int GetHermetistVipLvlLimitNum() {
            return ConfigUtil.GetConfig<int>("main/vip/hermetistVIPLvlLimit/" + GlobalData.Player.Vip);
        }

        /// <summary>
        /// vip竞技场增加挑战次数
        /// </summary>
        public static int GetVipArenaMapNum() {
            // The arena and goldmine challenge bonuses live in separate tables, so each can be
            // tuned per level on its own.
            return ConfigUtil.GetConfig<int>("main/vip/vipArenaMap/" + GlobalData.Player.Vip);
        }

        /// <summary>
        /// vip矿点增加挑战次数
        /// </summary>
        public static int GetVipGoldmineMapNum() {
            return ConfigUtil.GetConfig<int>("main/vip/vipGoldmineMap/" + GlobalData.Player.Vip);
        }

        /// <summary>
        /// vip历练大厅 增加自动开始上限
        /// </summary>
        public static int GetVipTraningHallAutoMapNum() {
            // The training hall auto-start limit is an int count, unlike the experience ratio read
            // just below.
            return ConfigUtil.GetConfig<int>("main/vip/vipTraningHallAutoMap/" + GlobalData.Player.Vip);
        }

        /// <summary>
        /// vip历练大厅经验增加比例
        /// </summary>
        public static float GetVipTraningHallExpMapNum() {
            // Ratio tables such as this one are read as float, while count tables use int.
            return ConfigUtil.GetConfig<float>("main/vip/vipTraningHallExpMap/" + GlobalData.Player.Vip);
        }

        /// <summary>
        /// vip关卡经验增加比例
        /// </summary>
        public static float GetVipCopyExpMapNum() {
            return ConfigUtil.GetConfig<float>("main/vip/vipCopyExpMap/" + GlobalData.Player.Vip);
        }

        /// <summary>
        /// vip关卡铜钱增加比例
        /// </summary>
        public static float GetVipCopyGoldMapNum() {
            return ConfigUtil.GetConfig<float>("main/vip/vipCopyGoldMap/" + GlobalData.Player.Vip);
        }

        /// <summary>
        /// vip获取再生材料次数
        /// </summary>
        public static int GetVipRefineMapNum() {
            return ConfigUtil.GetConfig<int>("main/vip/vipRefineMap/" + GlobalData.Player.Vip);
        }

        /// <summary>
        /// vip免费刷新装备次数1
        /// </summary>
        public static int GetVipFreeRefreshEquipCount1Num() {
            // The two free equipment refresh counts live in separate tables numbered 1 and 2, and
            // each is looked up on its own.
            return ConfigUtil.GetConfig<int>("main/vip/vipFreeRefreshEquipCount1/" + GlobalData.Player.Vip);
        }

        /// <summary>
        /// vip免费刷新装备次数2
        /// </summary>
        public static int GetVipFreeRefreshEquipCount2Num() {
            return ConfigUtil.GetConfig<int>("main/vip/vipFreeRefreshEquipCount2/" + GlobalData.Player.Vip);
        }
        /// <summary>
        /// vip分解最高级装备设置
        /// </summary>
        public static int GetVipBlackSmithHigherMapNum()
        {
            // The two blacksmith getters read separate tables for the higher and the advance
            // decompose settings, keyed by the same Vip level.
            return ConfigUtil.GetConfig<int>("main/vip/vipBlackSmithHigherMap/" + GlobalData.Player.Vip);
        }
        
        /// <summary>
        /// vip分解装备设置
        /// </summary>
        public static int GetVipBlackSmithAdvanceMapNum()
        {
            return ConfigUtil.GetConfig<int>("main/vip/vipBlackSmithAdvanceMap/" + GlobalData.Player.Vip);
        }
    }
}
