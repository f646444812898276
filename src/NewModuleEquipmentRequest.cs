/*
 * Equipment queries: a tag-and-keyword search, its paged form, and lookups by one or many codes in
 * the URL path. Each one sends the language code and the service's platforms type on top of the
 * NewModuleRequest parameters. ParseResponse chooses the response class for the shape. The code
 * variants forward RequestCodes for post-processing.
 */
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    public class NewModuleEquipmentRequest : NewModuleRequest
    {
        public NewModuleEquipmentRequest(IVLabPlatContext context, ICollection<String> tags, String keyword, int timeOut, int priority) : base(context, timeOut, priority)
        {
            // The joined tags become one "tag" value, skipped when empty. A null keyword is stored
            // and sent as "key=".
            AddParam("tag", StringHelper.ConnectObjects(tags, ","));
            AddParam("key", keyword);
            AddParam("language", context.Config.LanguageCode);
            // The platforms type comes from the service settings, so every search, paged or not,
            // is filtered by it.
            AddParam("platforms_type", context.Service.PlatformsType);
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleEquipmentResponse(context, respStatus, respText);
        }
    }

    public class NewModuleEquipmentPageRequest : NewModuleEquipmentRequest
    {
        public NewModuleEquipmentPageRequest(IVLabPlatContext context, ICollection<String> tags, String keyword, uint page, uint pageSize, int timeOut, int priority) : base(context, tags, keyword, timeOut, priority)
        {
            // The paged form keeps tags, keyword, language and platforms type from the base and
            // adds "page" and "size". Re-adding "language" just overwrites the same key.
            AddParam("page", page);
            AddParam("size", pageSize);
            AddParam("language", context.Config.LanguageCode);
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleEquipmentPageResponse(context, respStatus, respText);
        }
    }

    public class NewModuleEquipmentCodeRequest : NewModuleEquipmentCodesRequest
    {
        /// <summary>
        /// Wraps the single code in a one-element array, so the URL carries that one code as its
        /// path segment.
        /// </summary>
        public NewModuleEquipmentCodeRequest(IVLabPlatContext context, String equipCode, int timeOut, int priority) : base(context, new[] { equipCode }, timeOut, priority)
        {
            AddParam("language", context.Config.LanguageCode);
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleEquipmentCodeResponse(context, respStatus, respText, RequestCodes);
        }
    }

    public class NewModuleEquipmentCodesRequest : NewModuleRequest
    {
        public ICollection<String> RequestCodes { get; private set; }
        private readonly String equipCodesDesc;

        public NewModuleEquipmentCodesRequest(IVLabPlatContext context, ICollection<String> equipCodes, int timeOut, int priority) : base(context, timeOut, priority)
        {
            // Kept for ParseResponse so the response can post-process against the requested codes.
            RequestCodes = equipCodes;
            equipCodesDesc = StringHelper.ConnectObjects(equipCodes, ",");
            AddParam("language", context.Config.LanguageCode);
            AddParam("platforms_type", context.Service.PlatformsType);
        }

        public override String RequestUrl
        {
            get
            {
                // An empty joined code text drops the "/codes" segment, so the URL is host, API
                // path and query. Otherwise the codes follow the API path after "/".
                return string.IsNullOrEmpty(equipCodesDesc)
                    ? string.Format("{0}{1}{2}", context.Service.NewServiceHost, ServiceAPI, RequestParameters)
                    : string.Format("{0}{1}/{2}{3}", context.Service.NewServiceHost, ServiceAPI, equipCodesDesc, RequestParameters);
            }
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new NewModuleEquipmentCodesResponse(context, respStatus, respText, RequestCodes);
        }
    }
}
