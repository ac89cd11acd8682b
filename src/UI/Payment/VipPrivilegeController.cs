/*
 * Shows the player's VIP status and progress to the next level. The VIP list and the highest level
 * are read from config on first use and cached. UpdateUi is skipped until player data exists. It
 * sets the tip or the current badge, then either shows the max-level marker or fills the progress
 * bar and remaining amount toward the next level, scaled by the configured exchange rate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Linq;
using System.Xml.Serialization;
using fastJSON;
using Common;
using UnityEngine;

namespace UI.Payment
{
    public class VipPrivilegeController : MonoBehaviour
    {
        #region Property

        public List<IDictionary> VipConfigList
        {
            get
            {
                if (_vipConfigList == null)
                {
                    var list = ConfigUtil.GetConfig<List<object>>("main/vipPreviligeList");
                    _vipConfigList = list.Cast<IDictionary>().ToList();
                }
                return _vipConfigList;
            }
        }

        public int MaxVipLevel
        {
            get
            {
                // -1 marks the maximum as not yet computed. Once computed, it is the largest
                // "level" across the list.
                if (_maxVipLevel < 0)
                {
                    _maxVipLevel = VipConfigList.Max(d => d.GetValue<int>("level"));
                }
                return _maxVipLevel;
            }
        }

        #endregion

        #region Fields
        public UILabel LabelTipMsg;
        public GameObject GoNextRequire;
        public GameObject MaxVipGo;
        public UISlider SliderProgressBar;
        public UILabel LabelProgressDesc;
        public UILabel LabelRequireCoinNum;

        public GameObject VipCurrent;
        public GameObject VipTarget;
        #endregion

        #region Private Members
        
        private List<IDictionary> _vipConfigList;
        private int _maxVipLevel = -1;
        #endregion

        #region Public Methods

        public void UpdateUi()
        {
            if (GlobalData.Player == null )
            {
                return;
            }

            UpdateSummary();
        }

        private void UpdateSummary()
        {
            //1.更新提示信息
            if (GlobalData.Player.Vip < 1)
            {
                LabelTipMsg.text = "您现在还不是VIP";
            }
            else
            {
                VipCurrent.CallLuaBehaviour("RefreshUi", GlobalData.Player.Vip);
            }

            //2.如果获得最后特权获得进度
            if (GlobalData.Player.Vip >= MaxVipLevel)
            {
                GoNextRequire.SetActive(false);
                MaxVipGo.SetActive(true);
                return;
            }

            GoNextRequire.SetActive(true);
            //2.1更新提示信息
            var currentCharge = GlobalData.Player.TotalCharge;
            // The entry whose index equals the current VIP level supplies the charge target for
            // the next level, so the list order must match the levels.
            var requiredCharge = VipConfigList[GlobalData.Player.Vip].GetValue<int>("charge");

            var exchangeRate = ConfigUtil.GetConfig<int>("main/exchangeRate");

            // With charge 30, target 100 and rate 10, the bar is at 0.3, the label reads 300/1000
            // and 700 remains.
            SliderProgressBar.sliderValue = ((float)currentCharge)/(float)requiredCharge;
            LabelProgressDesc.text = String.Format("{0}/{1}", currentCharge * exchangeRate, requiredCharge * exchangeRate);
            LabelRequireCoinNum.text = Convert.ToString((requiredCharge - currentCharge) * exchangeRate);

            VipTarget.CallLuaBehaviour("RefreshUi", GlobalData.Player.Vip + 1);
        }

        #endregion

        #region MonoBehaviour Methods


        // Use this for initialization
		private void Start () 
        {
		}
        
        // Update is called once per frame
        private void Update()
        {
        }
        #endregion
    }
}
