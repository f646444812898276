/*
 * One introduction entry: id, name, formula name, type id and text content.
 */
namespace VLabPlatform
{
    public abstract class IntroduceMetaData
    {
        public abstract int Id { get; }
        public abstract string Name { get; }
        public abstract string FormulaName { get; }
        public abstract int TypeId { get; }
        public abstract string Content { get; }
    }
}
