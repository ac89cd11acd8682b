// Stand-in for the native web-view plug-in. Nothing is shown: LoadURL fetches the page over
// HTTP, keeps its text and raises OnLoadPageFinishedEvent.
using System;
using System.Collections;
using UnityEngine;

namespace WebView
{
    public class WebViewObject : MonoBehaviour
    {
        public class WebViewLinkEventArgs : EventArgs
        {
            public string Url { get; private set; }

            public WebViewLinkEventArgs(string url)
            {
                Url = url;
            }
        }

        public event EventHandler<WebViewLinkEventArgs> OnLoadPageFinishedEvent;

        /// <summary>
        /// Visibility is only a stored flag in this stub and nothing is shown or hidden, while the
        /// plug-in uses visibility to show or hide its native view.
        /// </summary>
        public bool Visibility { get; set; }
        public Color BackgroundColor { get; private set; }
        // Left, top, right, bottom in pixels.
        public Vector4 Margins { get; private set; }
        public string Text { get; private set; }

        // The view is ready at once.
        public void Init(Action callback)
        {
            if (callback != null)
            {
                callback();
            }
        }

        public void SetBackgroundColor(Color color)
        {
            BackgroundColor = color;
        }

        public void SetMargins(int left, int top, int right, int bottom)
        {
            Margins = new Vector4(left, top, right, bottom);
        }

        public void LoadURL(string url)
        {
            StartCoroutine(Load(url));
        }

        private IEnumerator Load(string url)
        {
            var www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("WebView: " + url + ": " + www.error);
                yield break;
            }
            Text = www.text;
            if (OnLoadPageFinishedEvent != null)
            {
                OnLoadPageFinishedEvent(this, new WebViewLinkEventArgs(url));
            }
        }
    }
}
