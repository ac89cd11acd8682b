/*
 * Drives one building's header: it shows the level, name, upgrade gold cost and required
 * prerequisite level, and sends the upgrade request when the button is pressed. BuildingType picks
 * both the player's building and its prerequisite through the player's BuildingInfo. The two
 * static tables turn BuildingType into a config key for the cost and a tracking key for analytics.
 * OnUpgradeBtnClick runs the same checks that UpdateBuildingUi displays (level cap 60, gold,
 * prerequisite level), and after a successful server reply it refreshes the header and notifies
 * UpgradeCompleteCallback.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using DataObj;
using UnityEngine;

namespace UI.Building
{
    [ExecuteInEditMode]
    public class BuildingHeaderController : MonoBehaviour
    {
        /// <summary>
        /// Called with this header after a successful upgrade, once the labels have been refreshed.
        /// </summary>
        public delegate void UpgradeComplete(BuildingHeaderController buildingHeader);
        public UILabel LabelNeedGoldNum;
        public UILabel LabelTitle;
        public UILabel LabelUpgradeCondition;

        public GameObject GoNormal;
        public GameObject GoSpeical;

        public BuildingInfoObj.BuildingType BuildingType = BuildingInfoObj.BuildingType.Inn;

        public UpgradeComplete UpgradeCompleteCallback;


        #region 从配置文件获取相关建筑升级花费金币的key

        /// <summary>
        /// A building type missing from this table makes GetUpgradeBuildingGold throw
        /// KeyNotFoundException.
        /// </summary>
        static IDictionary<BuildingInfoObj.BuildingType, string> BuildingUpgradeCostConfigDict =
            new Dictionary<BuildingInfoObj.BuildingType, string>()
            {
                {BuildingInfoObj.BuildingType.TownHall,"townhallLvlUpCost"},
                {BuildingInfoObj.BuildingType.GoldMine,"goldmineLvlUpCost"},
                {BuildingInfoObj.BuildingType.Inn,"innLvlUpCost"},
                {BuildingInfoObj.BuildingType.Blacksmith,"blacksmithLvlUpCost"},
                {BuildingInfoObj.BuildingType.TrainingHall,"trainingHallLvlUpCost"},
                {BuildingInfoObj.BuildingType.ResearchHall,"researchHallLvlUpCost"},
                {BuildingInfoObj.BuildingType.Shop,"shopLvlUpCost"},
            };

        #endregion

        #region 将活动传入数据通道的建筑类型

        /// <summary>
        /// Indexed in OnUpgradeBtnClick for the tracking event name; a type missing here throws
        /// there.
        /// </summary>
        static IDictionary<BuildingInfoObj.BuildingType, string> BuildingActivityKey =
            new Dictionary<BuildingInfoObj.BuildingType, string>()
            {
                {BuildingInfoObj.BuildingType.TownHall,"townhall"},
                {BuildingInfoObj.BuildingType.GoldMine,"goldmine"},
                {BuildingInfoObj.BuildingType.Inn,"inn"},
                {BuildingInfoObj.BuildingType.Blacksmith,"blacksmith"},
                {BuildingInfoObj.BuildingType.TrainingHall,"trainingHall"},
                {BuildingInfoObj.BuildingType.ResearchHall,"researchHall"},
                {BuildingInfoObj.BuildingType.Shop,"shop"},
            };

        #endregion

        /// <summary>
        /// 当前建筑
        /// </summary>
        public BuildingBaseObj CurrBuilding
        {
            get
            {
                if (GlobalData.Player == null)
                {
                    return null;
                }
                return GlobalData.Player.BuildingInfo.GetBuildingByType(BuildingType);
            }
        }

        /// <summary>
        /// 前提建筑
        /// </summary>
        public BuildingBaseObj DependenceBuilding
        {
            get
            {
                if (GlobalData.Player == null)
                {
                    return null;
                }
                BuildingInfoObj buildingInfoObj = GlobalData.Player.BuildingInfo;
                // The prerequisite type comes from BuildingInfoObj.GetDependenceBuilding and is
                // then looked up among the player's buildings, the same way CurrBuilding is.
                return buildingInfoObj.GetBuildingByType(BuildingInfoObj.GetDependenceBuilding(BuildingType));
            }
        }


        /// <summary>
        /// 升级按钮
        /// </summary>
        public void OnUpgradeBtnClick()
        {
            //判断当前建筑是否已是最高级
            if (CurrBuilding.Level >= 60)
            {
                MessageBox.PopupMessage("建筑已经到达最高级");
                return;
            }

            //判断当前建筑升级所需要的金币是否满足
            int needgold = GetUpgradeBuildingGold(CurrBuilding.Level + 1);
            // needgold is int.MaxValue when the cost config entry is missing, so that case is
            // refused here as too little gold.
            if (GlobalData.Player.Gold < needgold)
            {
                MessageBox.PopupMessage("您的金币不足");
                return;
            }
            //判断当前建筑是否满足升级的前提条件

            if (CurrBuilding.Level >= DependenceBuilding.Level)
            {
                string msg = string.Format("当前{2}等级为{0}, 需要{1}级{2}", DependenceBuilding.Level, CurrBuilding.Level + 1,
                    DependenceBuilding.Name);
                MessageBox.PopupMessage(msg);
                return;
            }

            //发送升级请求
            Waiting.Display();

            // Waiting stays up until the reply arrives; a failed reply only removes it, and this
            // code shows no message for it.
            RemoteClient.Instance.BuildingUpgrade(CurrBuilding, (result) =>
            {
                Waiting.RemoveAll();
                if (result.IsSuccess)
                {
                    //升级成功
                    UpdateBuildingUi();
                    if (UpgradeCompleteCallback != null)
                    {
                        UpgradeCompleteCallback(this);
                    }
                    MessageBox.PopupMessage(string.Format("{0}升级成功", CurrBuilding.Name));
                }
            });

            // The click is tracked as soon as the request is sent, whatever the server later
            // answers.
            Common.DataTracking.SendBtnClickEvent("升级_" +
                                                   BuildingActivityKey[BuildingType], Common.TrackingModule.其他);
            return;
        }


        void InitActivityInfo()
        {
        }

        void OnTipsBtnClick()
        {
        }


        void Awake()
        {
        }

        void Start()
        {
            InitActivityInfo();
        }

        /// <summary>
        /// 更新ui显示
        /// </summary>
        public void UpdateBuildingUi()
        {
            if (GlobalData.Player == null)
            {
                return;
            }
            // At level 60 and above the cap layout GoSpeical replaces GoNormal, matching the cap
            // checked in OnUpgradeBtnClick.
            var isSpeical = CurrBuilding.Level >= 60;
            GoNormal.SetActive(!isSpeical);
            GoSpeical.SetActive(isSpeical);

            int needgold = GetUpgradeBuildingGold(CurrBuilding.Level + 1);
            if (GlobalData.Player.Gold < needgold)
            {
                // The warning color prefix marks a cost the player cannot pay yet.
                LabelNeedGoldNum.text = Constants.ColorWarning + needgold;
            }
            else
            {
                LabelNeedGoldNum.text = needgold.ToString();
            }
            
            // For example, a level 5 building reads Lv6 followed by the prerequisite's name, shown
            // in warning color while the prerequisite is still at level 5 or below.
            string upgradeconditionStr = "Lv" + (CurrBuilding.Level + 1) + DependenceBuilding.Name;
            if (CurrBuilding.Level >= DependenceBuilding.Level)
            {
                upgradeconditionStr = Constants.ColorWarning + upgradeconditionStr;
            }
            LabelUpgradeCondition.text = upgradeconditionStr;

            LabelTitle.text = string.Format("Lv{0} {1}", CurrBuilding.Level, CurrBuilding.Name);
        }

        int GetUpgradeBuildingGold(int level)
        {
            // The cost is looked up for the target level: an Inn at level 4 reads
            // main/innLvlUpCost/5, and a missing entry falls back to int.MaxValue.
            string key = string.Format("main/{0}/{1}", BuildingUpgradeCostConfigDict[BuildingType], level);
            return ConfigUtil.GetConfig(key, int.MaxValue);
        }
    }
}
