/*
 * Sends each remote request as a JSON POST from a coroutine on the global object and turns the
 * reply into a RemoteServiceResponseResult. The result starts as a network failure and is
 * overwritten only when the call went through and the reply parses to a dictionary with a code.
 * The request's handler runs first, then the error message pops up unless the call succeeded or
 * the handler set CancelErrorProcess.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Common;
using fastJSON;
using UnityEngine;

namespace RemoteService
{
    // Posts {"service", "params"} to <server>/gateway and hands the reply
    // ({"code": 0, "data"} or {"code": N, "msg"}) to the request's handler.
    public class RemoteServiceManager : MonoBehaviour
    {
        private static RemoteServiceManager _instance;

        public static RemoteServiceManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = GlobalData.GlobalGameObject.GetComponent<RemoteServiceManager>();
                    if (_instance == null)
                        _instance = GlobalData.GlobalGameObject.AddComponent<RemoteServiceManager>();
                }
                return _instance;
            }
        }

        public void InvokeService(RemoteServiceRequest request)
        {
            StartCoroutine(Post(request));
        }

        private IEnumerator Post(RemoteServiceRequest request)
        {
            var body = JSON.Instance.ToJSON(new Dictionary<string, object>
            {
                {"service", request.ServiceName},
                {"params", request.Params}
            });
            GameLog.Log("Remote service: " + body);
            var www = new WWW(GlobalData.ServerUrl + "/gateway", Encoding.UTF8.GetBytes(body));
            yield return www;

            // A reply without a code, or one that does not parse to a dictionary, keeps this
            // default failure and its message.
            var result = new RemoteServiceResponseResult {ErrorCode = -1, ErrorMessage = "网络连接失败, 请稍后再试"};
            if (string.IsNullOrEmpty(www.error))
            {
                var response = JSON.Instance.Parse(Encoding.UTF8.GetString(www.bytes)) as IDictionary;
                if (response != null && response.Contains("code"))
                {
                    result.ErrorCode = response.GetValue<int>("code");
                    // Only code 0 counts as success; for example, code 3 with a msg gives
                    // IsSuccess false, ErrorCode 3 and that message.
                    result.IsSuccess = result.ErrorCode == 0;
                    result.Data = response.GetValue<object>("data");
                    result.ErrorMessage = response.GetValue<string>("msg");
                }
            }
            else
            {
                GameLog.LogError(string.Format("Remote service {0} failed: {1}", request.ServiceName, www.error));
            }

            if (request.Handler != null)
            {
                request.Handler(result);
            }
            // Checked after the handler, so the handler can set CancelErrorProcess to stop this
            // pop-up.
            if (!result.IsSuccess && !result.CancelErrorProcess)
            {
                MessageBox.PopupMessage(result.ErrorMessage);
            }
        }
    }
}
