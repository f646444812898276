/*
 * Looks up translated text for a word key in a module's language package, which it finds through
 * the context's DataManager. The package is either one registered directly under the code or the
 * one attached to an equipment, drug or component record. Each method returns wordKey unchanged
 * when the key or code is empty or no package is found, so a missing translation falls back to the
 * key itself.
 */
namespace VLabPlatform
{
    internal static class Localization
    {
        public static string Translate(IVLabPlatContext context, string code, string wordKey)
        {
            // An empty key is returned as given, so a null key stays null.
            if (string.IsNullOrEmpty(wordKey) || string.IsNullOrEmpty(code))
            {
                return wordKey;
            }

            // Finds a package registered under the code itself rather than going through a module
            // record.
            ModuleLanguagePkgData pkgData = context.DataManager.GetLanguagePkg(code);
            if (pkgData != null)
            {
                return pkgData.Translate(wordKey);
            }

            return wordKey;
        }

        public static string TranslateForEquip(IVLabPlatContext context, string code, string wordKey)
        {
            if (string.IsNullOrEmpty(wordKey) || string.IsNullOrEmpty(code))
            {
                return wordKey;
            }

            // An equipment code that is unknown, or whose record has no language package loaded,
            // returns wordKey unchanged.
            ModuleEquipmentData moduleE = context.DataManager.GetEquipmentByCode(code);
            if (moduleE != null && moduleE.LanguagePkgData != null)
            {
                return moduleE.LanguagePkgData.Translate(wordKey);
            }

            return wordKey;
        }

        public static string TranslateForDrug(IVLabPlatContext context, string code, string wordKey)
        {
            if (string.IsNullOrEmpty(wordKey) || string.IsNullOrEmpty(code))
            {
                return wordKey;
            }

            // Same fallback as for equipment, but the record comes from the drug table.
            ModuleDrugData moduleDrug = context.DataManager.GetDrugByCode(code);
            if (moduleDrug != null && moduleDrug.LanguagePkgData != null)
            {
                return moduleDrug.LanguagePkgData.Translate(wordKey);
            }

            return wordKey;
        }

        public static string TranslateForComponent(IVLabPlatContext context, string code, string wordKey)
        {
            if (string.IsNullOrEmpty(wordKey) || string.IsNullOrEmpty(code))
            {
                return wordKey;
            }

            // Same fallback as for equipment, but the record comes from the component table.
            ModuleComponentData moduleComp = context.DataManager.GetComponentByCode(code);
            if (moduleComp != null && moduleComp.LanguagePkgData != null)
            {
                return moduleComp.LanguagePkgData.Translate(wordKey);
            }

            return wordKey;
        }

    }
}
