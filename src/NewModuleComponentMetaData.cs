/*
 * Wraps one of two deserialized metadata shapes, a component meta or an equipment meta, behind the
 * AbstractComponentMetaData contract. Each constructor stores its own source and sets the other to
 * null. Every property checks componentMeta first and otherwise reads equipmentMeta. Only the
 * equipment constructor also builds a NewModuleEquipmentMetaData over the same meta object, which
 * ExtendMetaData exposes. Dependencies are converted from the active source on first access and
 * then cached.
 */
using LitJson;
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    /// <summary>
    /// 新模块的组件的元数据
    /// </summary>
    internal class NewModuleComponentMetaData : AbstractComponentMetaData
    {
        /// <summary>
        /// Active source whenever it is non-null; every getter tests it first, so equipmentMeta is
        /// read only when this field is null.
        /// </summary>
        private NewModuleComponentMeta componentMeta;
        /// <summary>
        /// Equipment view built only by the equipment constructor and returned as ExtendMetaData;
        /// it stays null for instances built from a component meta.
        /// </summary>
        private NewModuleEquipmentMetaData equipmentMetaData;
        private NewModuleEquipmentMeta equipmentMeta;
        /// <summary>
        /// Lazily built cache for Dependencies; null here means the list has not been built yet,
        /// not that there are no dependencies.
        /// </summary>
        private List<AbstractDependency> dependencies;


        /// <summary>
        /// The equipment fields stay null, so ExtendMetaData returns null for an instance built
        /// this way.
        /// </summary>
        public NewModuleComponentMetaData(IVLabPlatContext context, NewModuleComponentMeta componentMeta) : base(context)
        {
            this.componentMeta = componentMeta;

            equipmentMetaData = null;
            equipmentMeta = null;
        }


        /// <summary>
        /// The equipment view receives the same meta reference, so an IsIntact write through either
        /// object is seen by the other.
        /// </summary>
        public NewModuleComponentMetaData(IVLabPlatContext context, NewModuleEquipmentMeta equipmentMeta) : base(context)
        {
            this.equipmentMeta = equipmentMeta;
            equipmentMetaData = new NewModuleEquipmentMetaData(context, equipmentMeta);

            componentMeta = null;
        }

        public override string Id
        {
            get
            {
                // A component's Id is its numeric TypeId rendered as text, so TypeId 1203 gives
                // "1203"; an equipment's Id is its own string field instead.
                if (componentMeta != null)
                    return componentMeta.TypeId.ToString();

                return equipmentMeta.Id;
            }
        }

        public override string Code
        {
            get
            {
                if (componentMeta != null)
                    return componentMeta.Code;

                return equipmentMeta.Code;
            }
        }

        public override string Name
        {
            get
            {
                if (componentMeta != null)
                    return componentMeta.Name;

                return equipmentMeta.Name;
            }
        }

        public override string Version
        {
            get
            {
                if (componentMeta != null)
                    return componentMeta.Version;

                return equipmentMeta.Version;
            }
        }

        public override string ModelVersion
        {
            get
            {
                if (componentMeta != null)
                    return componentMeta.ModelVersion;

                return equipmentMeta.ModelVersion;
            }
        }

        public override string ReleaseNum
        {
            get
            {
                if (componentMeta != null)
                    return componentMeta.ReleaseNum;

                return equipmentMeta.ReleaseNum;
            }
        }

        public override string ResourceType
        {
            get
            {
                if (componentMeta != null)
                    return componentMeta.ResourceType;

                return equipmentMeta.ResourceType;
            }
        }

        public override string MinEngineVersion
        {
            get
            {
                if (componentMeta != null)
                    return componentMeta.MinEngineVersion;

                return equipmentMeta.MinEngineVersion;
            }
        }

        public override string MinPlayerVersion
        {
            get
            {
                if (componentMeta != null)
                    return componentMeta.MinPlayerVersion;

                return equipmentMeta.MinPlayerVersion;
            }
        }

        public override int TypeID
        {
            get
            {
                if (componentMeta != null)
                    return componentMeta.TypeId;

                return equipmentMeta.TypeId;
            }
        }

        public override List<AbstractDependency> Dependencies
        {
            get
            {
                // The list is built once, so later changes to the underlying meta's dependency
                // list are not reflected.
                if (dependencies == null)
                {
                    dependencies = new List<AbstractDependency>();

                    List<NewMetaDependencyItem> items = null;
                    if (componentMeta != null)
                        items = componentMeta.Dependencies;
                    else
                        items = equipmentMeta.Dependencies;

                    // A null or empty source list leaves an empty, non-null result.
                    if (items != null && items.Count > 0)
                    {
                        foreach (NewMetaDependencyItem i in items)
                            dependencies.Add(new NewModuleDependency(i));
                    }
                }

                return dependencies;
            }
        }

        public override AbstractEquipmentMetaData ExtendMetaData
        {
            get { return equipmentMetaData; }
        }

        public override bool IsIntact
        {
            get
            {
                // In Local run-time mode completeness is reported as true whatever the stored flag
                // says; the setter below still writes the stored flag.
                if (context.Config.RunTimeMode == RunTimeMode.Local)
                    return true;

                if (componentMeta != null)
                    return componentMeta.IsIntact;

                return equipmentMeta.IsIntact;
            }
            // Writes the flag on whichever meta object is active, without the Local-mode shortcut
            // the getter applies.
            internal set
            {
                if (componentMeta != null)
                    componentMeta.IsIntact = value;
                else
                    equipmentMeta.IsIntact = value;
            }
        }

        /// <summary>
        /// Hands the base class whichever deserialized object is active.
        /// </summary>
        protected override object MetaObject
        {
            get
            {
                if (componentMeta != null)
                    return componentMeta;

                return equipmentMeta;
            }
        }

    }
}
