/*
 * Requests old-service equipment by code. The base adds the terminal and status parameters, this
 * constructor adds the player version cap and the codes, and ParseResponse turns the reply into an
 * OldModuleEquipmentResponse.
 */
using System.Collections.Generic;

namespace VLabPlatform
{
    public class OldModuleEquipmentRequest: OldModuleRequest
    {
        /// <summary>
        /// Codes are sent comma-joined under the "codes" key.
        /// </summary>
        public OldModuleEquipmentRequest(IVLabPlatContext context, ICollection<string> equipCodes, int timeOut, int priority) : base(context, timeOut, priority)
        {
            AddParam("max_player_version", context.Config.PlayerVersion);
            AddParam("codes", StringHelper.ConnectObjects(equipCodes, ","));
        }

        /// <summary>
        /// The by-code and by-classification requests both return this response type, so both
        /// refresh the same equipment cache.
        /// </summary>
        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new OldModuleEquipmentResponse(context,respStatus, respText);
        }
    }
}
