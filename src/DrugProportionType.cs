namespace VLabPlatform
{
    /// <summary>
    /// Drug proportion type
    /// </summary>
    public enum DrugProportionType
    {
        /// <summary>
        /// Zero is the default for unset values.
        /// </summary>
        Unknown = 0,

        QUALITY = 1,
    }
}
