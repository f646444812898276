/*
 * Post-processing hooks that equipment responses call with requested codes and an append flag;
 * both overloads have empty bodies, so arguments come back unchanged.
 */
using System.Collections.Generic;

namespace VLabPlatform
{
    class EquipmentPostProcesser
    {
        public static void PostProcess(List<NewModuleEquipment> equipments, ICollection<string> codes = null, bool bAppend = false)
        {
        }

        public static void PostProcess(ref NewModuleEquipment equipment, ICollection<string> codes = null)
        {
        }


    }
}
