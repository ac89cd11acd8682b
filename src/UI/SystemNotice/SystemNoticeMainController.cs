/*
 * Shows a system notice popup whose body is a web page. Display sets the InSystemNotice status
 * flag and parents the window under GlobalUtils.GetStretchGameObject(). It then bounces the window
 * in from MessageBox.InitialScale, and only when that tween ends does ShowWebViewNotice create or
 * reuse the web view and load the notice URL. The page-finished handler clears the waiting
 * indicators and makes the web view visible. Close unsubscribes and destroys the web view, then
 * shrinks the window; when the shrink ends it destroys the window, clears the status flag and
 * invokes Callback.
 */
using Common;
using UnityEngine;
using WebView;

namespace UI.SystemNotice
{
    public class SystemNoticeMainController : PopupWindow
    {
        [SerializeField] public UILabel NoticeLabel;
        private WebViewObject _webview;

        private void Start()
        {
        }

        private void Awake()
        {
            // The window starts inactive and stays hidden until Display activates it.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 关闭按钮 点击事件
        /// </summary>
        private void OnCloseBtnClick()
        {
            Close(MessageBox.ButtonType.Cancel);
            // Close only starts a shrink tween and returns, so the label is hidden while the
            // window is still animating out.
            NoticeLabel.gameObject.SetActive(false); //隐藏
        }

        /// <summary>
        /// 公告窗口渐显 
        /// </summary>
        public override void Display()
        {
            // The flag is set with OR. Reset clears it with XOR only after InStatus confirms it is
            // set, so the XOR can never turn a clear flag back on.
            GlobalData.Status |= GlobalData.GameStatus.InSystemNotice;
            GlobalUtils.AddGameObjectChild(gameObject, GlobalUtils.GetStretchGameObject(), false);
            gameObject.transform.localPosition = Constants.CONFIRM_WINDOW_CENTER;
            gameObject.transform.localScale = MessageBox.InitialScale;
            gameObject.SetActive(true);
            // A fresh tween is added on each display and removes itself in onFinished. Close can
            // then add its own TweenScale later without finding a leftover one on the object.
            TweenScale ts = gameObject.AddComponent<TweenScale>();
            ts.from = transform.localScale;
            ts.to = Vector3.one;
            ts.duration = 0.3f;
            ts.method = UITweener.Method.BounceOut;
            ts.onFinished = (tw) =>
            {
                // The page loads only after the grow tween ends, so the web view never appears
                // over a window that is still scaling.
                Destroy(ts);
                ShowWebViewNotice();
            };
        }

        /// <summary>
        /// 显示Web公告
        /// </summary>
        private void ShowWebViewNotice()
        {
            // The notice page is resolved against GlobalData.ServerUrl on every call, so a changed
            // server URL takes effect on the next display.
            var url = GlobalData.ServerUrl + "/index.php/PublicInfo/index";
            // The web view lives on its own object created with HideAndDontSave. Unity does not
            // unload such objects with the scene, so Close must destroy it explicitly.
            if (_webview == null)
            {
                // The waiting indicator is shown only while a new web view is set up. It is
                // removed in WebviewOnOnLoadPageFinishedEvent.
                Waiting.Display();
                GameObject go = new GameObject{
                    hideFlags = HideFlags.HideAndDontSave
                };
                _webview = go.AddComponent<WebViewObject>();
                //添加页面加载完成后的回调处理
                _webview.OnLoadPageFinishedEvent += WebviewOnOnLoadPageFinishedEvent;

                // Background, margins and the first load are applied only inside the Init
                // callback, after the web view reports it is initialised.
                _webview.Init(() =>
                {
                    _webview.SetBackgroundColor(Color.clear);
                    _webview.SetMargins(40, 171, 40, 170);

                    _webview.LoadURL(url);

                });
            }
            else
            {
                // A reused web view reloads the page directly, without showing a waiting
                // indicator.
                _webview.LoadURL(url);
            }
        }

        private void WebviewOnOnLoadPageFinishedEvent(object sender, WebViewObject.WebViewLinkEventArgs webViewLinkEventArgs)
        {
            // RemoveAll clears every waiting indicator, not only the one shown in
            // ShowWebViewNotice.
            Waiting.RemoveAll();
            // Visibility is turned on only after a page has finished loading, so an empty web view
            // is not shown first.
            if (!_webview.Visibility)
            {
                _webview.Visibility = true;
            }
        }

        /// <summary>
        /// 关闭公告窗口
        /// </summary>
        public override void Close(MessageBox.ButtonType type)
        {
            // The handler is detached before the object is destroyed, and the field is nulled. A
            // later Display then builds a new web view instead of using the destroyed one.
            if (_webview != null)
            {
                _webview.OnLoadPageFinishedEvent -= WebviewOnOnLoadPageFinishedEvent;
                Destroy(_webview.gameObject);
                _webview = null;
            }
            TweenScale ts = gameObject.AddComponent<TweenScale>();
            ts.from = Vector3.one;
            // Z stays at 1, so the window collapses only in X and Y.
            ts.to = new Vector3(0.0f, 0.0f, 1f);
            ts.duration = 0.1f;
            ts.method = UITweener.Method.EaseIn;
            ts.onFinished = (tw) =>
            {
                // The window is destroyed first, then the status flag is reset, then the caller is
                // told which button closed it. Unity defers the actual destruction to the end of
                // the frame, so the later steps still run.
                Destroy(gameObject);

                //重置游戏状态
                Reset();

                if (Callback != null)
                {
                    Callback(type);
                }
            };
        }

        /// <summary>
        /// 重置游戏状态
        /// </summary>
        private void Reset()
        {
            //重置系统公告状态
            if (GlobalData.InStatus(GlobalData.GameStatus.InSystemNotice))
            {
                // XOR clears the bit here because the InStatus check above has confirmed that it
                // is set.
                GlobalData.Status ^= GlobalData.GameStatus.InSystemNotice;
            }
        }

    }
}
