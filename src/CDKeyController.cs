/*
 * Redeems a typed CD-KEY through the remote client and shows the rewards it returns.
 */
using UnityEngine;

public class CDKeyController : MonoBehaviour
{
    public UILabel CDKeyValue;
    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnConfirmBtnClicked()
    {
        // Empty input stops here, before any tracking or network call.
        if (string.IsNullOrEmpty(CDKeyValue.text))
        {
            MessageBox.PopupMessage("CD-KEY 不能为空");
            return;
        }
        Common.DataTracking.SendBtnClickEvent("cdkey", Common.TrackingModule.福利);
        Waiting.Display(-1f);
        Common.RemoteClient.Instance.GetActivityAwdByCdkey(CDKeyValue.text, new RemoteService.ResultHandler((RemoteService.RemoteServiceResponseResult result) =>
        {
            // The overlay is cleared before the success check, so a failed request also removes
            // it.
            Waiting.RemoveAll();
            if (result.IsSuccess)
            {
                // Only a successful redemption clears the field; on failure the key stays in the
                // label.
                CDKeyValue.text = string.Empty;
                MessageBox.PopupRewardDialogFromServerRewardItem(result, null, null, null);
            }
        }));
    }
}
