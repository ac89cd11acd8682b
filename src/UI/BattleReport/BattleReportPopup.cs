/*
 * Shows a popup reporting a lost battle and passes the chosen button back to the caller. Popup
 * loads the prefab asynchronously behind a waiting indicator, parents the instance under the
 * stretch object, fills it through Init, attaches the callbacks and then calls Display. Awake
 * hides the new instance until Display scales it in with a bounce. Each button handler reports its
 * button type through Callback and then calls Close, which shrinks the popup and destroys it.
 */
using UnityEngine;
using Common;

namespace UI.BattleReport {
    public class BattleReportPopup : MonoBehaviour {
        public UILabel DateTimeLabel;
        public UILabel MessageLabel;
        public UIButton LeftButton;
        public UIButton RightButton;
        public UIButton MiddleButton;

        public PopupBattleReportCallback Callback = null;

        // Use this for initialization
        void Start() {
        }

        // Update is called once per frame
        void Update() {
        }

        private void OnRevengeButtonClick() {
            Callback(BattleReportPopupBtnType.Revenge);
            Close();
        }

        private void OnViewEnemyButtonClick(){
            Callback(BattleReportPopupBtnType.ViewEnemyList);
            Close();
        }

        private void OnArenaButtonClick() {
            Callback(BattleReportPopupBtnType.GoToArena);
            Close();
        }

        private void OnCloseButtonClick(){
            Callback(BattleReportPopupBtnType.Close);
            Close();
        }

        private void Awake() {
            // Runs when Popup instantiates the prefab, so the popup stays hidden until Display
            // reactivates it.
            gameObject.SetActive(false);
        }

        public void Display() {
            // The tween below reads this 0.2 scale as its starting point, so it must be set first.
            transform.localScale = new Vector3(0.2f, 0.2f, 1f);
            transform.localPosition = GlobalUtils.TranformOffset(transform.localPosition, 0f, 0f, -100f);
            gameObject.SetActive(true);

            // A fresh TweenScale is added on every Display, and onFinished removes it so tween
            // components do not pile up.
            TweenScale ts = gameObject.AddComponent<TweenScale>();
            ts.from = transform.localScale;
            ts.to = Vector3.one;
            ts.duration = 0.6f;
            ts.method = UITweener.Method.BounceIn;
            ts.onFinished = (tw) => {
                Destroy(ts);
            };
        }

        private void Close(){
            TweenScale ts = gameObject.AddComponent<TweenScale>();
            ts.from = Vector3.one;
            ts.to = new Vector3(0f, 0f, 1f);
            ts.duration = 0.2f;
            ts.method = UITweener.Method.EaseOut;
            ts.onFinished = (tw) => {
                // Destroying the whole object ends the popup's life, so Close is meant to run once
                // per instance.
                Destroy(gameObject);
            };
        }

        public void Init(DataObj.BattleReportObj brObj) {
            DateTimeLabel.text = string.Format("{0:yyyy-MM-dd HH:mm:ss}", GlobalUtils.ConvertServerTimestamp2DateTime(brObj.RobDate));
            // Arena losses name the challenger and the new rank and show only the middle button.
            // Other losses name the attacker and the gold lost and show the left and right
            // buttons. The [FF0000] and [-] markup colours the inserted values red.
            if (brObj.IsArena()) {
                MessageLabel.text = string.Format("您遭到[FF0000]{0}[-]的挑战，经过激烈战斗您不幸落败，排名降至[FF0000]{1}[-]。", brObj.PlayerName, brObj.Rank);
                LeftButton.gameObject.SetActive(false);
                RightButton.gameObject.SetActive(false);
                MiddleButton.gameObject.SetActive(true);
            }
            else {
                MessageLabel.text = string.Format("您遭到[FF0000]{0}[-]的攻击，经过殊死战斗您不幸落败，损失[FF0000]{1}[-]金币。", brObj.PlayerName, brObj.Gold);
                LeftButton.gameObject.SetActive(true);
                RightButton.gameObject.SetActive(true);
                MiddleButton.gameObject.SetActive(false);
            }
        }

        public static void Popup(DataObj.BattleReportObj brObj, PopupBattleReportCallback callback) {
            Waiting.Display(-1f);
            ResourceLoader.LoadAsync("PopupBattleReport", delegate(Object o) {
                // The waiting indicator is cleared as soon as loading completes, before the popup
                // is built.
                Waiting.RemoveAll();

                GameObject auxGo = Instantiate(o) as GameObject;
                BattleReportPopup brp = auxGo.GetComponent<BattleReportPopup>();
                GlobalUtils.AddGameObjectChild(auxGo, GlobalUtils.GetStretchGameObject(), false);

                brp.Init(brObj);
                brp.Callback = callback;
                // The unload handler is added after the caller's callback, so it runs after the
                // caller's handler on every button press.
                brp.Callback += (button) => { 
                    ResourceLoader.UnloadImmediate("PopupBattleReport");
                };
                brp.Display();
            });
        }

        public enum BattleReportPopupBtnType {
            Revenge,
            ViewEnemyList,
            GoToArena,
            Close
        }

        public delegate void PopupBattleReportCallback(BattleReportPopupBtnType button);
    }
}
