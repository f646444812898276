/*
 * Adapts a plain OMIntroduceMeta record to the IntroduceMetaData base by forwarding each
 * overridden property to the wrapped record, with Formula exposed as FormulaName. The record is
 * held by reference, so later changes to it show through the getters.
 */
namespace VLabPlatform
{

    internal class OMIntroduceMeta
    {
        public int Id { get; internal set; }

        public string Name { get; internal set; }

        public string Formula { get; internal set; }

        public int TypeId { get; internal set; }

        public string Content { get; internal set; }
    }

    internal class OMIntroduceMetaData : IntroduceMetaData
    {
        private readonly OMIntroduceMeta meta;

        /// <summary>
        /// A null meta is accepted here, but it makes every getter throw.
        /// </summary>
        public OMIntroduceMetaData(OMIntroduceMeta meta)
        {
            this.meta = meta;
        }


        public override int Id
        {
            get { return meta.Id; }
        }

        public override string Name
        {
            get { return meta.Name; }
        }

        public override string FormulaName
        {
            get { return meta.Formula; }
        }

        public override int TypeId
        {
            get { return meta.TypeId; }
        }

        public override string Content
        {
            get { return meta.Content; }
        }
    }
}
