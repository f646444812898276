/*
 * Builds a module service request from a timeout, a priority, a context and a parameter
 * dictionary, and turns that dictionary into a URL query string. Subclasses supply the URL, the
 * status value and the API path. After the call, ParseResponse turns the transport's success flag
 * and body text into the matching response object.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace VLabPlatform
{
    abstract public class AbstractModuleRequest
    {
        public int TimeOut { get; private set; }
        public int Priority { get; private set; }
        protected IVLabPlatContext context;
        /// <summary>
        /// Query parameters keyed by name. A later AddParam with the same key replaces the earlier
        /// value, so each key appears once in the query.
        /// </summary>
        protected Dictionary<string, object> paramDict = new Dictionary<string, object>();

        public abstract AbstractModuleResponse ParseResponse(bool respStatus, string respText);
        
        public abstract String RequestUrl { get; }
        public abstract String ServiceStatus { get; }
        protected abstract String ServiceAPI { get; }
        
        protected AbstractModuleRequest(IVLabPlatContext context, int timeOut, int priority)
        {
            this.TimeOut = timeOut;
            this.Priority = priority;
            this.context = context;
        }

        public void AddParam(string paramKey, object paramValue)
        {
            // Only an empty string is skipped. A null value fails the "is string" test, so it is
            // stored, and Convert.ToString later writes it as an empty value such as "key=".
            if ((paramValue is string) && string.IsNullOrEmpty(paramValue as string))
                return;

            paramDict[paramKey] = paramValue;
        }

        public virtual String PostData { get { return String.Empty; } }

        protected String RequestParameters
        {
            get
            {
                // With no parameters the result is empty, so a URL never ends in a bare "?".
                if(paramDict.Count < 1)
                    return String.Empty;

                StringBuilder sb = new StringBuilder();
                sb.Append("?");
                if (paramDict != null)
                {
                    // Values are URL-encoded, so search text may hold spaces, "&" or "=".
                    foreach (KeyValuePair<string, object> kv in paramDict)
                    {
                        sb.Append(kv.Key).Append("=").Append(Uri.EscapeDataString(Convert.ToString(kv.Value))).Append("&");
                    }
                }
                // Drops the "&" left after the last pair. For example, page 2 and size 10 give
                // "?page=2&size=10&", which becomes "?page=2&size=10".
                if (sb.Length > 1) sb.Remove(sb.Length - 1, 1);

                return sb.ToString();
            }
        }
    }
}
