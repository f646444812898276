// Stand-in for the maker's VLab.WebRquest package, which no registry serves: the web requester
// interface that a caller hands to VLabPlatformFactory.CreateCore, with only the members that
// VLabPlatform calls.
using System;
using System.Collections.Generic;

namespace VLab.WebRquest
{
    /// <summary>
    /// Sends web requests and reports the answer's text, or an error code and message.
    /// </summary>
    public interface IWebRquestMrCore
    {
        void Put(string url, int timeOut, int priority, Dictionary<string, string> header, Action<float> onProgress, Action<string> onText, Action<int, string> onError);

        void Post(string url, string postData, int timeOut, int priority, Dictionary<string, string> header, Action<float> onProgress, Action<string> onText, Action<int, string> onError);
    }
}
