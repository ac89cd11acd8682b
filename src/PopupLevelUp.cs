/*
 * Shows the level-up popup with the old and new level, and sends a tracking event. It looks up
 * FunctionOpenLevelDict to announce the feature unlocked at this level or the next one to come.
 * Levels in the second case group also offer to go to that feature: on close, ShowGuide opens the
 * main page and starts the matching guide lesson. At other levels the popup searches upward for
 * the next unlock, and if none exists up to level 50, it removes itself without being seen.
 * Display bounces the window in and then plays the upgrade animation; Close shrinks it and reports
 * the button through Callback.
 */
using System;
using System.Collections;
using UI.Guide;
using UnityEngine;
using Common;
using System.Collections.Generic;

public class PopupLevelUp : PopupWindow {
    /// <summary>
    /// Holds the feature unlocked at the current level, or empty; OnCloseButtonClick calls
    /// ShowGuide only when this is set.
    /// </summary>
    private string functionName;
    public UILabel BuildingOpenLabel;
    public UILabel preLevel;
    public UILabel currLevel;
    public UILabel confirmBtnLabel;

    void Start()
    {
        DataTracking.SendTrackingEvent("升级到_" + GlobalData.Player.Level, TrackingParam.跟踪3级,
            TrackingModule.跟踪);
        currLevel.text = "LV" + Convert.ToString(GlobalData.Player.Level);
        // The previous level is taken as one less, so level 7 shows LV6 and LV7.
        preLevel.text = "LV" + Convert.ToString(GlobalData.Player.Level - 1);
        BuildingOpenLabel.gameObject.SetActive(false);
        functionName = Constants.FunctionOpenLevelDict.GetValue<string>(GlobalData.Player.Level);
        confirmBtnLabel.text = "确  认";
        // ShowGuide has cases for exactly the second group's levels, so first-group levels
        // announce a feature but never start a guide, even when functionName is set.
        switch (GlobalData.Player.Level)
        {
            case 6:
            case 8:
            case 9:
            case 12:
            case 13:
            case 16:
            case 29:
                if (!string.IsNullOrEmpty(functionName))
                {
                    BuildingOpenLabel.gameObject.SetActive(true);
                    BuildingOpenLabel.text = string.Format("【{0}{1}[-]】解锁了。", Constants.ColorDefault, functionName);
                }
                confirmBtnLabel.text = "知道了";
                break;
            case 2:
            case 3:
            case 5:
            case 7:
            case 10:
            case 11:
            case 15:
            case 17:
            case 19:
            case 22:
            case 24:
                if (!string.IsNullOrEmpty(functionName))
                {
                    BuildingOpenLabel.gameObject.SetActive(true);
                    BuildingOpenLabel.text = string.Format("【{0}{1}[-]】解锁了，快去看看吧！",
                                                           Constants.ColorDefault,
                                                           functionName);
                }
                confirmBtnLabel.text = "点击前往";
                break;

            default:
                // Default path: at level 20, for example, it checks 21, then 22, and so on, and
                // stops at the first level that has a feature name, which then appears in the
                // message.
                var functionNameLater = string.Empty;
                var nextFunctionLevel = GlobalData.Player.Level;
                while (string.IsNullOrEmpty(functionNameLater))
                {
                    nextFunctionLevel++;
                    // Past level 50 the search gives up, leaving functionNameLater empty and
                    // nextFunctionLevel at 51.
                    if (nextFunctionLevel > 50)
                    {
                        break;
                    }
                    functionNameLater = Constants.FunctionOpenLevelDict.GetValue<string>(nextFunctionLevel);
                }

                if (!string.IsNullOrEmpty(functionNameLater))
                {
                    BuildingOpenLabel.gameObject.SetActive(true);
                    BuildingOpenLabel.text = string.Format("【{0}{1}[-]】将在【{2}级】解锁，继续努力升级吧", Constants.ColorDefault,
                                                           functionNameLater, nextFunctionLevel);
                }
                else
                {
                    BuildingOpenLabel.gameObject.SetActive(true);
                    BuildingOpenLabel.text = string.Format("我的英雄，继续努力战斗吧");
                    gameObject.SetActive(false);
                    // A hidden window runs no close tween, so it is destroyed at once.
                    Destroy(gameObject);
                    // The caller is told the window closed as if cancelled; Destroy takes effect
                    // at the end of the frame, so the label assignment below still runs.
                    if (Callback != null)
                    {
                        Callback(MessageBox.ButtonType.Cancel);
                    }
                }
                confirmBtnLabel.text = "知道了";
                break;
        }
    }

	void Update () {
	}

    public void OnCloseButtonClick()
    {
        // Close only starts the shrink tween, so the guide begins right away rather than after the
        // window has gone.
        Close(MessageBox.ButtonType.Cancel);
        if (!string.IsNullOrEmpty(functionName))
        {
            ShowGuide();
        }
    }
    public void ShowGuide()
    {
        // Each case opens the main page, plays the matching building's appear animation and starts
        // that guide at step 0. Levels 11, 17 and 19 have no animation, and level 22 only starts
        // its lesson.
        switch (GlobalData.Player.Level)
        {
            case 2:
                Navigation.Instance.DisplayMainPage();
                // The coroutine runs on its own; the calls below run in this same frame, not after
                // the one-second wait.
                StartCoroutine(WaitSomeSeconds(1f));
                MainPageController.Instance.ConInn.DisplayAppearAnim(()=> { });
                Navigation.Instance.LessonMgr.StartLesson(UserGuide.GuideType.JIUGUAN, 0);
		        break;
	        case 3:
                Navigation.Instance.DisplayMainPage();
                StartCoroutine(WaitSomeSeconds(1f));
                MainPageController.Instance.ConTrainArea.DisplayAppearAnim(()=> { });
                Navigation.Instance.LessonMgr.StartLesson(UserGuide.GuideType.XUNLIANCHANG, 0);
		        break;
			case 5:
                Navigation.Instance.DisplayMainPage();
                StartCoroutine(WaitSomeSeconds(1f));
                MainPageController.Instance.ConBlackSmith.DisplayAppearAnim(()=> { });
                Navigation.Instance.LessonMgr.StartLesson(UserGuide.GuideType.TIEJIANGPU, 0);
				break;
        	case 7:
                Navigation.Instance.DisplayMainPage();
                StartCoroutine(WaitSomeSeconds(1f));
                MainPageController.Instance.ConResearch.DisplayAppearAnim(()=> { });
                Navigation.Instance.LessonMgr.StartLesson(UserGuide.GuideType.YANJIUYUAN, 0);
		        break;
			case 10:
                Navigation.Instance.DisplayMainPage();
                StartCoroutine(WaitSomeSeconds(1f));
                MainPageController.Instance.ConGoldMine.DisplayAppearAnim(()=> { });
                Navigation.Instance.LessonMgr.StartLesson(UserGuide.GuideType.JINKUANG, 0);
				break;
	        case 11:
                Navigation.Instance.DisplayMainPage();
                StartCoroutine(WaitSomeSeconds(1f));
                Navigation.Instance.LessonMgr.StartLesson(UserGuide.GuideType.JINGJICHANG, 0);
			break;
	        case 15:
                Navigation.Instance.DisplayMainPage();
                StartCoroutine(WaitSomeSeconds(1f));
                MainPageController.Instance.ConMagicStore.DisplayAppearAnim(()=> { });
                Navigation.Instance.LessonMgr.StartLesson(UserGuide.GuideType.SHOP, 0);
		        break;
	        case 17:
                Navigation.Instance.DisplayMainPage();
                StartCoroutine(WaitSomeSeconds(1f));
                Navigation.Instance.LessonMgr.StartLesson(UserGuide.GuideType.ENDLESSTOWER, 0);
		        break;
		    case 19:
                Navigation.Instance.DisplayMainPage();
                StartCoroutine(WaitSomeSeconds(1f));
                Navigation.Instance.LessonMgr.StartLesson(UserGuide.GuideType.SPECIAL, 0);
		        break;
		    case 22:
                Navigation.Instance.LessonMgr.StartLesson(UserGuide.GuideType.ROB, 0);
				break;
		    case 24:
                Navigation.Instance.DisplayMainPage();
                StartCoroutine(WaitSomeSeconds(1f));
                Navigation.Instance.LessonMgr.StartLesson(UserGuide.GuideType.DAILYTASK, 0);
				break;
        }
    }

    public IEnumerator WaitSomeSeconds(float time)
    {
        yield return new WaitForSeconds(time);
    }

    #region IPopupWindow
    public override void Display()
    {
        GlobalUtils.AddGameObjectChild(transform.gameObject, GlobalUtils.GetStretchGameObject(), true);
        transform.localScale = new Vector3(0.2f, 0.2f, 1);
        transform.localPosition = GlobalUtils.TranformOffset(transform.localPosition, 0, 0, -500);

        gameObject.SetActive(true);
        var ts = gameObject.AddComponent<TweenScale>();
        ts.from = transform.localScale;
        ts.to = Vector3.one;
        ts.duration = 0.3f;
        ts.method = UITweener.Method.BounceOut;
        // The upgrade animation starts only once the bounce-in has finished and the tween
        // component is removed.
        ts.onFinished = tw =>
                            {
                                Destroy(ts);
                                GameAnimationEffect.PlayPlayerUpgradeAnim();
                            };
    }

    public override void Close(MessageBox.ButtonType type)
    {
        var ts = gameObject.AddComponent<TweenScale>();
        ts.from = Vector3.one;
        ts.to = new Vector3(0, 0, 1);
        ts.duration = 0.1f;
        ts.method = UITweener.Method.EaseIn;
        // Destroys the window after the 0.1 second shrink, then passes the button type to Callback
        // if one is set.
        ts.onFinished = tw => {
            Destroy(gameObject);
            if (Callback != null) {
                Callback(type);
            }
        };
    }
    #endregion
}
