/*
 * Parses component bodies for list, paged and single-code requests. Each constructor deserializes
 * the JSON when CheckNeedDeserialize allows, then passes the result through
 * ComponenetPostProcesser. It then sets ResponseStatus and hands the result to
 * DataManager.RefreshComponents or RefreshComponent. ResponseResult later asks DataManager for the
 * component objects. An exception in any of these steps is logged and not rethrown.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VLabPlatform
{
    public class NewModuleComponentResponse : NewModuleResponse
    {
        private readonly List<NewModuleComponent> components;

        public override object ResponseResult
        {
            get { return DataManager.GetComponents(components); }
        }

        public NewModuleComponentResponse(IVLabPlatContext context, bool respStatus, string respText) : base(context)
        {
            try
            {
                // If deserialization throws, ResponseStatus keeps its default false, because
                // CheckNeedDeserialize sets nothing on the path that returns true.
                if (CheckNeedDeserialize(respStatus, respText))
                {
                    components = JsonConvert.DeserializeObject<List<NewModuleComponent>>(respText);
                }
                ComponenetPostProcesser.PostProcess(components, null, true);
                // Status trace: a body of "[]" gives a non-null empty list, so the status becomes
                // true. A body of "null" deserializes to null, so the status stays false. An empty
                // body was already set true, and a failed transport stays false.
                ResponseStatus |= components != null;
                DataManager.RefreshComponents(components);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleComponentResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }

    public class NewModuleComponentPageResponse : NewModuleResponse
    {
        private readonly NewModuleComponentPageJson pageJson;

        public override object ResponseResult
        {
            get
            {
                // With no page object, the result is null and not an empty list.
                if (pageJson == null)
                    return null;

                var components = DataManager.GetComponents(pageJson.Items);
                // Pairs the looked-up items with the server's total_count so a caller can work out
                // how many pages there are.
                return new ModuleComponentDataList() { TotalCount = pageJson.TotalCount, Items = components };
            }
        }

        public NewModuleComponentPageResponse(IVLabPlatContext context, String compType, bool respStatus, string respText) : base(context)
        {
            try
            {
                if (CheckNeedDeserialize(respStatus, respText))
                {
                    pageJson = JsonConvert.DeserializeObject<NewModuleComponentPageJson>(respText);
                }
                // The null-conditional operator passes null items when no page object was parsed.
                // The page responses pass false as the last argument, where the list response
                // passes true.
                ComponenetPostProcesser.PostProcess(pageJson?.Items, null, false);
                ResponseStatus |= pageJson != null;
                DataManager.RefreshComponents(pageJson?.Items);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleComponentPageResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }

    public class NewModuleComponentCodeResponse : NewModuleResponse
    {
        private readonly NewModuleComponent component;

        public override object ResponseResult
        {
            get
            {
                if (component == null)
                    return null;

                // Wraps the single component in a one-element array for the list-based lookup.
                return DataManager.GetComponents(new[] { component });
            }
        }

        public NewModuleComponentCodeResponse(IVLabPlatContext context, bool respStatus, string respText, ICollection<String> reqCodes) : base(context)
        {
            try
            {
                if (CheckNeedDeserialize(respStatus, respText))
                {
                    component = JsonConvert.DeserializeObject<NewModuleComponent>(respText);
                }
                // Passed by ref, so the status check and the refresh below use whatever object the
                // call leaves in the field.
                ComponenetPostProcesser.PostProcess(ref component, reqCodes);
                ResponseStatus |= component != null;
                DataManager.RefreshComponent(component);
            }
            catch (Exception e)
            {
                LogUtility.LogWarning("[NewModuleComponentCodeResponse] ParseResponse exception:{0}\r\n{1}", e.Message, e.StackTrace);
            }
        }
    }

}
