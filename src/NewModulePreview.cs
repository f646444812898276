/*
 * Serializable holder for a module preview's icon value.
 */
using System;

namespace VLabPlatform
{
    [Serializable]
    public class NewModulePreview
    {
        public string Icon;
    }
}
