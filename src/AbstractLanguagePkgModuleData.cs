/*
 * Describes a language package as listed by the platform. ModuleLanguagePkgData calls ReadMetaData
 * to load its words and caches the result.
 */
using System;

namespace VLabPlatform
{
    public abstract class AbstractLanguagePkgModuleData
    {
        public abstract string Code { get; }
        public abstract string Version { get; }
        public abstract string LanguageCode { get; }
        public abstract string PackageUrl { get; }
        public abstract string LanguagePath { get; }
        
        internal abstract AbstractLanguagePkgMetaData ReadMetaData();
    }
}
