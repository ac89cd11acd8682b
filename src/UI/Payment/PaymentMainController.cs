/*
 * Switches the payment screen among three panels: recharge, VIP privileges and VIP gifts. A tab
 * click sets CurrentType and calls UpdateUi. UpdateUi does nothing until player data exists;
 * otherwise it activates only the chosen panel, deactivates the other two and asks the chosen one
 * to refresh. Start runs the same path, so the screen opens on whatever CurrentType holds, which
 * is the recharge panel by default.
 */
using System.Collections.Generic;
using UnityEngine;
using Payment;
using Common;

namespace UI.Payment
{
    public class PaymentMainController : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// 充值面板控制器
        /// </summary>
        public PaymentPanelController PaymentPanelController;

        /// <summary>
        /// VIP特权控制器
        /// </summary>
        public VipPrivilegeController VipPrivilegeController;

        /// <summary>
        /// Vip礼包控制器
        /// </summary>
        public VipGiftController VipGiftController;

        /// <summary>
        /// 面板切换按钮
        /// </summary>
        public TabGroupButtons TabButtons;

        public ButtonTypeEnum CurrentType = ButtonTypeEnum.Payment;
        #endregion

        #region Private Members

        private readonly Dictionary<ButtonTypeEnum, UIButton> _typeButtonMap = new Dictionary<ButtonTypeEnum, UIButton>();

        /// <summary>
        /// The values start at 1. A value outside 1 to 3 matches no branch in UpdateContent, which
        /// then leaves every panel's active state as it was.
        /// </summary>
        public enum ButtonTypeEnum
        {
            /// <summary>
            /// 充值冲击
            /// </summary>
            Payment = 1,

            VipPrivilege = 2,

            VipGift = 3
        }

        private void UpdateContent()
        {
            if (CurrentType == ButtonTypeEnum.Payment)
            {
                PaymentPanelController.gameObject.SetActive(true);
                VipPrivilegeController.gameObject.SetActive(false);
                VipGiftController.gameObject.SetActive(false);

                PaymentPanelController.UpdateUi();
            }
            else if (CurrentType == ButtonTypeEnum.VipPrivilege)
            {
                PaymentPanelController.gameObject.SetActive(false);
                VipPrivilegeController.gameObject.SetActive(true);
                VipGiftController.gameObject.SetActive(false);

                VipPrivilegeController.UpdateUi();
            }
            else if (CurrentType == ButtonTypeEnum.VipGift)
            {
                PaymentPanelController.gameObject.SetActive(false);
                VipPrivilegeController.gameObject.SetActive(false);
                VipGiftController.gameObject.SetActive(true);

                VipGiftController.UpdateUi();
            }
        }

        private void ChangeType(ButtonTypeEnum type)
        {
            CurrentType = type;
            // Goes through UpdateUi rather than UpdateContent, so a switch made before player data
            // arrives changes only CurrentType. The panels follow on a later UpdateUi.
            UpdateUi();
        }

        private void OnPaymentBtnClick()
        {
            // Only this handler resets the tab group, forcing the first tab back to selected. The
            // VIP handlers leave the tab buttons untouched.
            TabButtons.SelectedIdx = 0;
            TabButtons.ResetButtons();
            ChangeType(ButtonTypeEnum.Payment);
        }

        private void OnVipPrivilegeBtnClick()
        {
            ChangeType(ButtonTypeEnum.VipPrivilege);
        }

        private void OnVipGiftBtnClick()
        {
            ChangeType(ButtonTypeEnum.VipGift);
        }
        #endregion

        #region Public Methods

        public void UpdateUi()
        {
            // Without player data the panels are neither toggled nor refreshed.
            if (GlobalData.Player == null)
            {
                return;
            }

            UpdateContent();
        }
        #endregion

        #region MonoBehaviour Methods

        
		// Awake is called when the script instance is being loaded. 
		private void Awake() 
        {
		    
		}
		
		// Use this for initialization
		private void Start () 
        {
		    UpdateUi();
		}
        
        // Update is called once per frame
        private void Update()
        {
        }

        #endregion
    }
}
