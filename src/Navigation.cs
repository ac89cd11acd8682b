/*
 * Keeps a single page object under the stretch anchor. DisplayPage destroys the current page and
 * instantiates the prefab at the given Resources path. The instance is found or added on the
 * global object on first use, and it owns the lesson manager.
 */
using Common;
using UI.Guide;
using UnityEngine;

/// <summary>
/// Shows the pages, one at a time, under the stretch anchor; lives on the persistent object.
/// </summary>
public class Navigation : MonoBehaviour
{
    private const string MainPage = "Prefab/MainPage/MainPage";
    private const string PaymentPage = "Prefab/Pages/Payment";

    public static string currentPageName;

    private static Navigation _instance;
    private readonly LessonManager _lessonMgr = new LessonManager();
    private GameObject _page;

    public static Navigation Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GlobalData.GlobalGameObject.GetComponent<Navigation>();
                if (_instance == null)
                    _instance = GlobalData.GlobalGameObject.AddComponent<Navigation>();
            }
            return _instance;
        }
    }

    public LessonManager LessonMgr
    {
        get { return _lessonMgr; }
    }

    public void DisplayMainPage()
    {
        DisplayPage(MainPage);
    }

    public void ToPayment()
    {
        DisplayPage(PaymentPage);
    }

    private void DisplayPage(string path)
    {
        // Only a live page with the same path is kept; if the page was destroyed elsewhere, the
        // same path loads again.
        if (_page != null && currentPageName == path)
            return;
        if (_page != null)
            Destroy(_page);
        _page = (GameObject)Instantiate(Resources.Load(path));
        GlobalUtils.AddGameObjectChild(_page, GlobalUtils.GetStretchGameObject(), true);
        currentPageName = path;
    }
}
