/*
 * Parses config bodies for list, paged, many-code and single-code requests. Each constructor
 * deserializes the JSON only when CheckNeedDeserialize allows, runs the result through
 * ConfigPostProcesser, and sets ResponseStatus from whether a result exists. It then passes the
 * result to DataManager.RefreshConfigs or RefreshConfig. ResponseResult later asks
 * DataManager.GetConfigs for the config objects. Exceptions are logged with the class name and
 * stack trace and not rethrown.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VLabPlatform
{
    public class NewModuleConfigResponse : NewModuleResponse
    {
        private readonly List<NewModuleConfig> configs;

        public override object ResponseResult
        {
            get { return DataManager.GetConfigs(configs); }
        }

        public NewModuleConfigResponse(IVLabPlatContext context, bool respStatus, string respText) : base(context)
        {
            try
            {
                // If deserialization throws, the status stays at its default false, since
                // CheckNeedDeserialize only sets it when it returns false.
                if (CheckNeedDeserialize(respStatus, respText))
                {
                    configs = JsonConvert.DeserializeObject<List<NewModuleConfig>>(respText);
                }
                ConfigPostProcesser.PostProcess(configs, null, true);
                // Status trace: a body of "[]" gives an empty but non-null list, so the status
                // becomes true. A body of "null" yields null, so it stays false. An empty body was
                // already set true, and a failed transport stays false.
                ResponseStatus |= configs != null;
                DataManager.RefreshConfigs(configs);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleConfigResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }

    public class NewModuleConfigPageResponse : NewModuleResponse
    {
        private readonly NewModuleConfigsPageJson pageJson;

        public override object ResponseResult
        {
            get
            {
                // With no page object, the result is null and not an empty list.
                if (pageJson == null)
                    return null;

                var configs = DataManager.GetConfigs(pageJson.Items);
                // Pairs the looked-up configs with the server's total_count so a caller can page
                // through the results.
                return new ModuleConfigDataList() { TotalCount = pageJson.TotalCount, Items = configs };
            }
        }

        public NewModuleConfigPageResponse(IVLabPlatContext context, bool respStatus, string respText) : base(context)
        {
            try
            {
                if (CheckNeedDeserialize(respStatus, respText))
                {
                    pageJson = JsonConvert.DeserializeObject<NewModuleConfigsPageJson>(respText);
                }
                // The null-conditional operator sends null items when no page object was parsed,
                // and the refresh below does the same.
                ConfigPostProcesser.PostProcess(pageJson?.Items, null, false);
                ResponseStatus |= pageJson != null;
                DataManager.RefreshConfigs(pageJson?.Items);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleConfigPageResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }

    public class NewModuleConfigCodesResponse : NewModuleResponse
    {
        private readonly List<NewModuleConfig> configs;

        public override object ResponseResult
        {
            get { return DataManager.GetConfigs(configs); }
        }

        public NewModuleConfigCodesResponse(IVLabPlatContext context, bool respStatus, string respText, ICollection<String> reqCodes) : base(context)
        {
            try
            {
                if (CheckNeedDeserialize(respStatus, respText))
                {
                    configs = JsonConvert.DeserializeObject<List<NewModuleConfig>>(respText);
                }
                // The many-code response passes the requested codes and leaves the append flag at
                // its default false.
                ConfigPostProcesser.PostProcess(configs, reqCodes);
                // Uses the same rule as the list response: any non-null list, even an empty one,
                // marks success.
                ResponseStatus |= configs != null;
                DataManager.RefreshConfigs(configs);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleConfigCodesResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }

    public class NewModuleConfigCodeResponse : NewModuleResponse
    {
        private readonly NewModuleConfig config;

        public override object ResponseResult
        {
            get
            {
                if (config == null)
                    return null;

                // Wraps the single config in a one-element list because GetConfigs takes a list.
                return DataManager.GetConfigs(new List<NewModuleConfig>() { config });
            }
        }

        public NewModuleConfigCodeResponse(IVLabPlatContext context, bool respStatus, string respText, ICollection<String> reqCodes) : base(context)
        {
            try
            {
                if (CheckNeedDeserialize(respStatus, respText))
                {
                    config = JsonConvert.DeserializeObject<NewModuleConfig>(respText);
                }
                // Passed by ref, so the status check and the refresh below use whatever object the
                // call leaves in the field.
                ConfigPostProcesser.PostProcess(ref config, reqCodes);
                ResponseStatus |= config != null;
                DataManager.RefreshConfig(config);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleConfigCodeResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }

    /// <summary>
    /// Gives the config responses the same two call shapes as the component ones: a list with
    /// optional codes and an append flag, and a single item by ref.
    /// </summary>
    class ConfigPostProcesser
    {
        public static void PostProcess(List<NewModuleConfig> configs, ICollection<String> codes = null, bool bAppend = false)
        {
        }

        public static void PostProcess(ref NewModuleConfig config, ICollection<String> codes = null)
        {
        }
    }

}
