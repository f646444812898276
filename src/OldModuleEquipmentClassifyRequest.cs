/*
 * Requests old-service equipment by classification, sending the classes under "types" along with
 * the player version cap. Replies go through OldModuleEquipmentResponse, the same parser the
 * by-code equipment request uses.
 */
using System.Collections.Generic;

namespace VLabPlatform
{
    public class OldModuleEquipmentClassifyRequest: OldModuleRequest
    {
        public OldModuleEquipmentClassifyRequest(IVLabPlatContext context, ICollection<string> classifies, int timeOut, int priority) : base(context, timeOut, priority)
        {
            AddParam("max_player_version", context.Config.PlayerVersion);
            AddParam("types", StringHelper.ConnectObjects(classifies, ","));
        }

        public override AbstractModuleResponse ParseResponse(bool respStatus, string respText)
        {
            return new OldModuleEquipmentResponse(context,respStatus, respText);
        }
    }
}
