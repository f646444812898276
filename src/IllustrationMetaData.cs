/*
 * One illustration entry: an id, a picture name and a jump id.
 */
namespace VLabPlatform
{
    public abstract class IllustrationMetaData
    {
        public abstract int Id { get; }
        public abstract string PictureName { get; }
        public abstract int JumpId { get; }

    }
}
