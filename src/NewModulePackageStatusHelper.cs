/*
 * Works out one package state for a list of dependencies. Each dependency is looked up in the data
 * manager by its resource type and code, and a found entry is asked through CheckPackageStatus how
 * it stands against the required version. The scan runs in list order and stops at the first
 * missing entry, which gives Update, or at the first state other than Local, which is returned as
 * is. Local comes back for a null or empty list, or when nothing stops the scan.
 */
using System;
using System.Collections.Generic;



namespace VLabPlatform
{
   internal static class NewModulePackageStatusHelper
   {
      public static ModulePackageState CheckDependenciesStatus( IVLabPlatContext context, List<AbstractDependency> dependencies )
      {
         if ( dependencies == null || dependencies.Count < 1 )
            return ModulePackageState.Local;

         // Order matters: an earlier non-Local dependency hides later ones. For [drug Local,
         // component Update, missing resource], the component's Update is returned and the
         // resource is never looked up.
         foreach ( var dependency in dependencies )
         {
            var resType = dependency.ResourceType;
            // Resource types not listed here match no case and are skipped without changing the
            // result.
            switch ( resType )
            {
               case "RESOURCE":
                  var rd = context.DataManager.GetResourceByCode( dependency.Code );
                  if ( rd == null )
                  {
                     LogUtility.LogInfo( "[NewModulePackageStatusHelper] CheckDependenciesStatus log: The Resource {0} does not exist local file.", dependency.Code );
                     return ModulePackageState.Update;
                  }
                  else
                  {
                     var state = rd.CheckPackageStatus( dependency.Version );
                     // Local means this dependency is current, so the scan moves on.
                     if ( ModulePackageState.Local == state )
                        continue;
                     else
                        return state;
                  }

               // An EQUIPMENT code is tried first as equipment, then as a component, so a code
               // registered only as a component still resolves; Update is returned only when both
               // lookups fail.
               case "EQUIPMENT":
                  var ed = context.DataManager.GetEquipmentByCode( dependency.Code );
                  if ( ed != null )
                  {
                     var state = ed.CheckPackageStatus( dependency.Version );
                     if ( ModulePackageState.Local == state )
                        continue;
                     else
                        return state;
                  }

                  var groupComp = context.DataManager.GetComponentByCode( dependency.Code );
                  if ( groupComp == null )
                  {
                     LogUtility.LogInfo( "[NewModulePackageStatusHelper] CheckDependenciesStatus log: The Component {0} does not exist local file.", dependency.Code );
                     return ModulePackageState.Update;
                  }
                  else
                  {
                     var state = groupComp.CheckPackageStatus( dependency.Version );
                     if ( ModulePackageState.Local == state )
                        continue;
                     else
                        return state;
                  }

               case "COMPONENT":
                  var comp = context.DataManager.GetComponentByCode( dependency.Code );
                  if ( comp == null )
                  {
                     LogUtility.LogInfo( "[NewModulePackageStatusHelper] CheckDependenciesStatus log: The Component {0} does not exist local file.", dependency.Code );
                     return ModulePackageState.Update;
                  }
                  else
                  {
                     var state = comp.CheckPackageStatus( dependency.Version );
                     if ( ModulePackageState.Local == state )
                        continue;
                     else
                        return state;
                  }
               // Drugs follow the same rule: a missing drug gives Update, and a non-Local state is
               // returned.
               case "DRUG":
                  var drugData = context.DataManager.GetDrugByCode( dependency.Code );
                  if ( drugData == null )
                  {
                     LogUtility.LogInfo( "[NewModulePackageStatusHelper] CheckDependenciesStatus log: The Drug {0} does not exist local file.", dependency.Code );
                     return ModulePackageState.Update;
                  }
                  else
                  {
                     var state = drugData.CheckPackageStatus( dependency.Version );
                     if ( ModulePackageState.Local == state )
                        continue;
                     else
                        return state;
                  }

               // CHEMICAL_CONFIG dependencies are looked up among configurations by code.
               case "CHEMICAL_CONFIG":
                  var config = context.DataManager.GetConfigByCode( dependency.Code );
                  if ( config == null )
                  {
                     LogUtility.LogInfo( "[NewModulePackageStatusHelper] CheckDependenciesStatus log: The Config {0} does not exist local file.", dependency.Code );
                     return ModulePackageState.Update;
                  }
                  else
                  {
                     var state = config.CheckPackageStatus( dependency.Version );
                     if ( ModulePackageState.Local == state )
                        continue;
                     else
                        return state;
                  }
            }
         }

         // Reached only when no dependency stopped the scan.
         return ModulePackageState.Local;
      }
   }
}
