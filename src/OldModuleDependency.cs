/*
 * Carries one dependency in the OldMetaDependencyItem shape: the code, name and resource type come
 * from the held item, and Version is always empty.
 */
using System;

namespace VLabPlatform
{

    public class OldMetaDependencyItem
    {
        public string LabObjType { get; internal set; }

        public string ClassAndABName { get; internal set; }

        public string ObjName { get; internal set; }
    }

    public class OldModuleDependency : AbstractDependency
    {
        private readonly OldMetaDependencyItem metaDependency;
        private readonly string resourceType;



        /// <summary>
        /// Keeps the item by reference and uses the resource type as given.
        /// </summary>
        public OldModuleDependency(OldMetaDependencyItem metaDependency, string resourceType)
        {
            this.metaDependency = metaDependency;
            this.resourceType = resourceType;
        }

        /// <summary>
        /// Copies the sub-equipment's fields into a new item and fixes the type to EQUIPMENT, which
        /// OldModuleDrugMetaData.DependentEquipment searches for.
        /// </summary>
        public OldModuleDependency(OldSubEquipData subEquip)
        {
            metaDependency = new OldMetaDependencyItem
            {
                LabObjType = subEquip.labObjType,
                ClassAndABName = subEquip.classAndABName,
                ObjName = subEquip.ObjName
            };

            resourceType = "EQUIPMENT";

        }

        public override string Code
        {
            get { return metaDependency.ClassAndABName; }
        }

        public override string Name
        {
            get { return metaDependency.ObjName; }
        }

        public override string ResourceType
        {
            get { return resourceType; }
        }

        public override string Version
        {
            get { return string.Empty; }
        }
    }
}
