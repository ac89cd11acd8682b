/*
 * Holds one activity notice, loads its thumbnail into TitleTexture, and passes the notice up the
 * hierarchy to ShowEventDetail when opened.
 */
using UnityEngine;
using DataObj;

public class EventListItem : MonoBehaviour
{
    public UITexture TitleTexture;
    public ActivityNoticeObj noticeObj;
    // Use this for initialization
    void Start()
    {

    }
	
    // Update is called once per frame
    void Update()
    {

    }

    public void GoToDetail()
    {
        GameLog.Log("EventListItem GoToDetail");
        // Calls ShowEventDetail on this object and its ancestors.
        SendMessageUpwards("ShowEventDetail", noticeObj);
    }
    public void Init(ActivityNoticeObj notice)
    {
        noticeObj = notice;
        // Runs as a coroutine, so the image may arrive after Init returns.
        StartCoroutine(Common.GlobalUtils.FillUrlImg(TitleTexture, noticeObj.ThumbnailUrl));
    }
}
