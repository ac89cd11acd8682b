/*
 * Builds and animates a pop-up showing one hero. DisplayHeroDetail instantiates the prefab, fills
 * the portrait and labels, wraps the caller's callback and hands the pop-up to MessageBox. Display
 * grows the pop-up in with a scale tween. Close shrinks it, destroys it and then reports which
 * button closed it.
 */
using Common;
using UnityEngine;

namespace UI.HeroDetail
{
    /// <summary>
    /// Pop-up with one hero's portrait, level, name and battle power.
    /// </summary>
    public class HeroDetailMainController : AutoClosable
    {
        public delegate void OnClosed();

        public HeroImgInfoComp HeroImg;
        public UILabel NameLabel;
        public UILabel PowerLabel;

        private void Awake()
        {
            // Keeps the pop-up hidden until Display has parented, placed and scaled it.
            gameObject.SetActive(false);
        }

        public static void DisplayHeroDetail(DataObj.HeroObj hero, OnClosed callback)
        {
            var go = (GameObject)Instantiate(Resources.Load("Prefab/Popups/HeroDetail"));
            var detail = go.GetComponent<HeroDetailMainController>();
            detail.HeroImg.HeroInfo = hero;
            // The level comes first, then the name wrapped in its quality's colour tag; the
            // trailing [-] closes that colour in the label markup.
            detail.NameLabel.text = string.Format("Lv{0} {1}{2}[-]", hero.Level, Constants.QualityColorDict[hero.Quality], hero.HeroName);
            detail.PowerLabel.text = "战力: " + hero.BattlePower;
            // The button type is dropped here, so the caller only learns that the pop-up closed.
            detail.Callback = button =>
            {
                if (callback != null)
                    callback();
            };
            MessageBox.ShowPopupWindow(detail);
        }

        public override void Display()
        {
            GlobalUtils.AddGameObjectChild(gameObject, GlobalUtils.GetStretchGameObject(), false);
            transform.localPosition = Constants.CONFIRM_WINDOW_CENTER;
            transform.localScale = MessageBox.InitialScale;
            gameObject.SetActive(true);
            var ts = gameObject.AddComponent<TweenScale>();
            ts.from = transform.localScale;
            ts.to = Vector3.one;
            ts.duration = 0.3f;
            ts.method = UITweener.Method.BounceOut;
            // Removes the finished grow tween so it does not linger beside the one Close adds.
            ts.onFinished = tw => Destroy(ts);
        }

        public override void Close(MessageBox.ButtonType type)
        {
            var ts = gameObject.AddComponent<TweenScale>();
            ts.from = Vector3.one;
            ts.to = new Vector3(0, 0, 1);
            ts.duration = 0.1f;
            ts.method = UITweener.Method.EaseIn;
            ts.onFinished = tw =>
            {
                // The callback runs only after the 0.1-second shrink has finished and the object
                // has been marked for destruction.
                Destroy(gameObject);
                if (Callback != null)
                    Callback(type);
            };
        }

        private void CloseButtonClicked()
        {
            Close(MessageBox.ButtonType.Cancel);
        }
    }
}
