/*
 * Shows a reward dialog. SetRewardItems clones the template once for each item into a table of at
 * most three columns. Display bounces the dialog in and restores the scroll panel's position and
 * clip range saved in Awake, so the list always starts from its first position. Close shrinks the
 * dialog, destroys it and passes the button type to Callback.
 */
using UnityEngine;
using Common;
using System.Collections.Generic;

namespace PopupWindows
{
    public class PopupRewardDialogController : AutoClosable
    {
        public GameObject RewardItemForClone;
        public UILabel Title;
        public UILabel SubTitle;
        public UIPanel ClippingPanel;
        public UITable Table;
        public UIButton ConfirmBtn;

        private Vector3 _initPos;
        private Vector4 _initClipping;

        void Awake()
        {
            gameObject.SetActive(false);
            // These are saved before any scrolling happens, so Display can restore the starting
            // view.
            _initPos = ClippingPanel.gameObject.transform.localPosition;
            _initClipping = ClippingPanel.clipRange;
        }

        public override void Display()
        {
            GlobalUtils.AddGameObjectChild(transform.gameObject, GlobalUtils.GetStretchGameObject(), false);
            transform.localScale = MessageBox.InitialScale;
            transform.localPosition = Constants.REWARD_WINDOW_CENTER;

            gameObject.SetActive(true);
            // Repositions the table after activation so it lays out the clones that SetRewardItems
            // added.
            Table.Reposition();
            ClippingPanel.transform.localPosition = _initPos;
            ClippingPanel.clipRange = _initClipping;
            var ts = gameObject.AddComponent<TweenScale>();
            ts.from = transform.localScale;
            ts.to = Vector3.one;
            ts.duration = 0.3f;
            ts.method = UITweener.Method.BounceOut;
            ts.onFinished = tw => Destroy(ts);
        }

        public override void Close(MessageBox.ButtonType type)
        {
            var ts = gameObject.AddComponent<TweenScale>();
            ts.from = Vector3.one;
            ts.to = new Vector3(0, 0, 1);
            ts.duration = 0.1f;
            ts.method = UITweener.Method.EaseIn;
            ts.onFinished = tw => {
                Destroy(gameObject);
                if (Callback != null) {
                    Callback(type);
                }
            };
        }

        public void SetRewardItems(List<RewardItemObj> items)
        {
            foreach (var item in items) {
                var clone = Instantiate(RewardItemForClone) as GameObject;
                GlobalUtils.AddGameObjectChild(clone, Table.gameObject, false);
                var rewardItemController = clone.GetComponent<RewardItemController>();
                rewardItemController.RewardItem = item;
            }
            var count = items.Count;
            // Two items give two columns; five items give three columns over two rows; an empty
            // list gives 0.
            Table.columns = count < 3 ? count : 3;
        }

        private void ConfirmButtonClicked()
        {
            Close(MessageBox.ButtonType.Confirm);
            // The event goes out as soon as the close tween starts, before the dialog is
            // destroyed.
            EventDespatcher.Instance.despatch("gui_messagebox_confirm", new object());
        }

        private void CloseButtonClicked()
        {
            Close(MessageBox.ButtonType.Cancel);
        }
    }
}
