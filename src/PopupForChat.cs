/*
 * Shows a four-button chat action popup that grows in with a bounce, reports the pressed button
 * through Callback, then shrinks away and destroys itself. Popup is the entry point: it removes
 * any popup it spawned before, instantiates a fresh one from the shared asset, parents it and
 * calls Display. Each button handler fires Callback before it starts the close tween, so the
 * callback runs while the popup is still on screen.
 */
using UnityEngine;
using Common;

    public class PopupForChat : MonoBehaviour
    {
        public enum ChatPopupBtnType
        {
            Private,
            AddToFriend,
            Atk,
            Close,
        }

        public delegate void PopupChatCallback(ChatPopupBtnType button);

        /// <summary>
        /// The instance most recently spawned by Popup; the next Popup call destroys it before
        /// spawning another.
        /// </summary>
        private static GameObject _popupGo;
        public PopupChatCallback Callback;

        void Start()
        {
        }

        void Update()
        {
        }

        private void OnAddToFriendListButtonClick()
        {
            if (Callback != null)
                Callback(ChatPopupBtnType.AddToFriend);
            Close();
        }

        private void OnAtkButtonClick()
        {
            if (Callback != null)
                Callback(ChatPopupBtnType.Atk);
            Close();
        }

        private void OnCloseButtonClick()
        {
            if (Callback != null)
                Callback(ChatPopupBtnType.Close);
            Close();
        }

        private void OnPrivateButtonClick()
        {
            if (Callback != null)
                Callback(ChatPopupBtnType.Private);
            Close();
        }

        void Awake()
        {
            // Starts hidden so nothing shows before Display sets the small starting scale and
            // switches it on.
            gameObject.SetActive(false);
        }


        public void Display()
        {
            transform.localScale = new Vector3(0.2f, 0.2f, 1f);
            transform.localPosition = transform.localPosition.TranformOffset(0f, 0f, -100f);
            gameObject.SetActive(true);
            var ts = gameObject.AddComponent<TweenScale>();
            ts.from = transform.localScale;
            ts.to = Vector3.one;
            ts.duration = 0.6f;
            ts.method = UITweener.Method.BounceIn;
            // The opening tween removes itself when done, so afterwards only the TweenScale that
            // Close adds drives the scale.
            ts.onFinished = (tw =>
            {
                    Destroy(ts);
            });   
        }

        private void Close()
        {
            var ts = gameObject.AddComponent<TweenScale>();
            ts.from = Vector3.one;
            ts.to = new Vector3(0f, 0f, 1f);
            ts.duration = 0.2f;
            ts.method = UITweener.Method.EaseOut;
            // Destroying the object and unloading the popup resource both wait for the 0.2 second
            // shrink to finish.
            ts.onFinished = CloseCallback;
        }

        private void CloseCallback(UITweener tw)
        {
            Destroy(gameObject);
            ResourceLoader.UnloadImmediate("PopupForChat");
        }

        public static void Popup(GameObject parentGo, PopupChatCallback callback = null)
        {
            if (null != _popupGo)
            {
                Destroy(_popupGo);
                _popupGo = null;
            }
            var go = GLCommAsset.GetObject("PopupForChat");

            _popupGo = Instantiate(go) as GameObject;


            var popupComp = _popupGo.GetComponent<PopupForChat>();

            if (parentGo == null)
            {
                // Without a given parent, the popup goes under the stretch object from
                // GlobalUtils.
                parentGo = GlobalUtils.GetStretchGameObject();
            }
            GlobalUtils.AddGameObjectChild(_popupGo, parentGo, false);

            popupComp.Callback = callback;
            popupComp.Display();
        }
    }
