/*
 * Runs one module request through the platform's web requester and turns the outcome into
 * callbacks. Start and Get first check that the request and the requester exist, then send the
 * request URL with its timeout and priority. Post does the same but adds the request's PostData
 * and a JSON content type header. Both route reply text to HandleResponse, which asks the request
 * to parse it, and route transport errors to HandleError, which maps the numeric code. Both
 * callbacks are optional; a missing callback drops that outcome, and only the log lines remain.
 */
namespace VLabPlatform
{
    using System;
    using VLabInterface;

    internal class ModuleService
    {
        /// <summary>
        /// Supplies URL, body, timeout, priority and response parsing. It may be null, which
        /// CheckRequest reports instead of sending.
        /// </summary>
        private readonly AbstractModuleRequest request;
        internal IVLabPlatContext context;

        public ModuleService(IVLabPlatContext context, AbstractModuleRequest request)
        {
            this.request = request;
            this.context = context;
        }

        /// <summary>
        /// Start only forwards to Get, so a default start sends no body.
        /// </summary>
        public void Start(Action<AbstractModuleResponse> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            this.Get(finishedCallback, errorCallback);
        }

        public void Get(Action<AbstractModuleResponse> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            if (!this.CheckRequest(errorCallback))
            {
                return;
            }

            string url = request.RequestUrl;
            // The lambdas capture the caller's callbacks so HandleResponse and HandleError can
            // report to them.
            context.WebRquest.Put(url, request.TimeOut, request.Priority, null, null, (text) =>
            {
                this.HandleResponse(text, finishedCallback, errorCallback);
            }, (errorCode, errorMsg) =>
            {
                this.HandleError(errorCode, errorMsg, errorCallback);
            });
        }

        public void Post(Action<AbstractModuleResponse> finishedCallback = null, Action<ErrorInfo> errorCallback = null)
        {
            if (!this.CheckRequest(errorCallback))
            {
                return;
            }

            string url = request.RequestUrl;
            // A new header dictionary is built on each call and marks the body as JSON.
            System.Collections.Generic.Dictionary<string, string> header = new System.Collections.Generic.Dictionary<string, string>
            {
                { "Content-Type", "application/json" }
            };
            context.WebRquest.Post(url, request.PostData, request.TimeOut, request.Priority, header, null, (text) =>
            {
                this.HandleResponse(text, finishedCallback, errorCallback);
            }, (errorCode, errorMsg) =>
            {
                this.HandleError(errorCode, errorMsg, errorCallback);
            });
        }

        /// <summary>
        /// Returns false and reports ErrorCode.Unknow when the request or the context's web
        /// requester is null. The request is checked first, so a null request stops before the
        /// requester check.
        /// </summary>
        private bool CheckRequest(Action<ErrorInfo> errorCallback)
        {
            if (this.request == null)
            {
                if (errorCallback != null)
                {
                    errorCallback(new ErrorInfo(ErrorCode.Unknow, "module service request object is null."));
                }

                return false;
            }

            if (this.context.WebRquest == null)
            {
                if (errorCallback != null)
                {
                    errorCallback(new ErrorInfo(ErrorCode.Unknow, "downloader component is null."));
                }

                return false;
            }

            return true;
        }

        private void HandleResponse(string text, Action<AbstractModuleResponse> finishedCallback, Action<ErrorInfo> errorCallback)
        {
            // Parsing is delegated to the request, which builds its own response type. True is
            // passed as the status because this path runs only on the success callback.
            AbstractModuleResponse response = this.request.ParseResponse(true, text);
            // The branch is decided by the ResponseStatus that the response sets. A null result on
            // success is only a warning, and finishedCallback still receives the response.
            if (response.ResponseStatus)
            {
                if (response.ResponseResult == null)
                {
                    LogUtility.LogWarning("Deserialize response text warning: The ResponseResult is null, url is {0}, post data is {1}, response is {2}", this.request.RequestUrl, this.request.PostData, text);
                }

                if (finishedCallback != null)
                {
                    finishedCallback(response);
                }
            }
            else
            {
                LogUtility.LogError("Deserialize response text error: Url is {0}, post data is {1}, response is {2}", this.request.RequestUrl, this.request.PostData, text);
                if (errorCallback != null)
                {
                    // The error names the request's runtime type, for example
                    // NMLanguagePkgListRequest. The raw reply text goes only to the log.
                    errorCallback(new ErrorInfo(ErrorCode.Unknow, string.Format("Deserialize from {0}'s response text error.", this.request.GetType().Name)));
                }
            }
        }

        private void HandleError(int errorCode, string errorMsg, Action<ErrorInfo> errorCallback)
        {
            LogUtility.LogError("[ModuleService] request is error: {0}, url is {1}, post data is {2}", errorMsg, this.request.RequestUrl, this.request.PostData);
            if (errorCallback != null)
            {
                // ErrorCoder maps the transport's integer code to an ErrorCode; the message is
                // passed through unchanged.
                ErrorCode serviceErrorCode = ErrorCoder.ResolveErrorCode(errorCode);
                errorCallback(new ErrorInfo(serviceErrorCode, errorMsg));
            }
        }
    }
}
