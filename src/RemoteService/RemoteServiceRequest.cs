using System.Collections.Generic;

namespace RemoteService
{
    public delegate void ResultHandler(RemoteServiceResponseResult result);

    public class RemoteServiceRequest
    {
        public string ServiceName;
        public IDictionary<string, object> Params;
        public ResultHandler Handler;

        public RemoteServiceRequest(string serviceName, IDictionary<string, object> param, ResultHandler handler)
        {
            ServiceName = serviceName;
            Params = param ?? new Dictionary<string, object>();
            Handler = handler;
        }
    }

    public class RemoteServiceResponseResult
    {
        public bool IsSuccess;
        public object Data;
        public int ErrorCode;
        public string ErrorMessage;
        // Set by a handler that shows the failure itself, so no error message pops up after it.
        public bool CancelErrorProcess;
    }
}
