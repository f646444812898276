using System.Collections.Generic;

namespace VLabPlatform
{
    public class OldModuleEquipmentRequest: OldModuleRequest
    {
        /// <summary>
        /// IDs are sent comma-joined under the "codes" key.
        /// </summary>
        public OldModuleEquipmentRequest(IVLabPlatContext context, ICollection<string> equipTypeIDs, int timeOut, int priority) : base(context, timeOut, priority)
        {
            AddParam("max_player_version", context.Config.PlayerVersion);
            AddParam("codes", StringHelper.ConnectObjects(equipTypeIDs, ","));
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new OldModuleEquipmentResponse(context,respStatus, respText);
        }
    }
}
