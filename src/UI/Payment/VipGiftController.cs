using UnityEngine;
using System.Collections.Generic;
using Common;

namespace UI.Payment
{
    /// <summary>
    /// Shows the VIP gift packs with item ids 33001 through 33008, one row each.
    /// </summary>
    public class VipGiftController : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// TableContainer容器
        /// </summary>
        public UITable TableContainer;

        /// <summary>
        /// 礼包
        /// </summary>
        public GameObject GoGiftItem;
        #endregion

        #region Private Members

        private List<VipGiftItemController> _giftItems = new List<VipGiftItemController>();

        #endregion

        #region Public Methods

        public void UpdateUi()
        {
            // The rows are created once, and refreshed as they are made; later calls only refresh
            // the rows that already exist.
            if (_giftItems.Count > 0)
            {
                foreach (VipGiftItemController giftItem in _giftItems)
                {
                    giftItem.UpdateUi();
                }
            }
            else
            {
                // Inclusive bounds, so eight rows are made, for ids 33001 to 33008.
                for (int i = 33001; i <= 33008; i++)
                {
                    var go = (GameObject)GameObject.Instantiate(GoGiftItem);
                    GlobalUtils.AddGameObjectChild(go, TableContainer.gameObject, false);

                    var giftItem = go.GetComponent<VipGiftItemController>();
                    giftItem.GiftItemId = i;
                    _giftItems.Add(giftItem);

                    go.SetActive(true);
                    giftItem.UpdateUi();
                }
            }

            TableContainer.Reposition();
        }

        #endregion

        #region MonoBehaviour Methods

        
		// Awake is called when the script instance is being loaded. 
		private void Awake() 
        {
		    // The template is hidden in Awake, before Start clones it, so the template never shows
		    // in the table.
		    this.GoGiftItem.SetActive(false);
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
