/*
 * Builds an old-service request for components by code. It adds the player version cap and the
 * codes joined by StringHelper with a comma separator, and parses replies into an
 * OldModuleComponentResponse.
 */
using System.Collections.Generic;

namespace VLabPlatform
{
    public class OldModuleComponentRequest : OldModuleRequest
    {
        public OldModuleComponentRequest(IVLabPlatContext context, ICollection<string> componentCodes, int timeOut, int priority): base(context, timeOut, priority)
        {
            AddParam("max_player_version", context.Config.PlayerVersion);
            AddParam("codes", StringHelper.ConnectObjects(componentCodes, ","));
        }

        /// <summary>
        /// The context passes through unchanged, so the response reaches the same data manager the
        /// request used.
        /// </summary>
        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new OldModuleComponentResponse(context, respStatus, respText);
        }
    }
}
