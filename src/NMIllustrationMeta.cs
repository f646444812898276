/*
 * Maps an illustration record (id, picture name and jump id) from JSON. NMIllustrationMetaData
 * exposes it through IllustrationMetaData by forwarding each property to that record.
 */
using Newtonsoft.Json;
namespace VLabPlatform
{
    public class NMIllustrationMeta
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; internal set; }

        [JsonProperty(PropertyName = "picName")]
        public string PictureName { get; internal set; }

        [JsonProperty(PropertyName = "jumpId")]
        public int JumpId { get; internal set; }
    }

    /// <summary>
    /// Keeps the record it was given and reads from it on every access, so later changes to that
    /// record show through.
    /// </summary>
    internal class NMIllustrationMetaData : IllustrationMetaData
    {
        readonly NMIllustrationMeta meta;
        public NMIllustrationMetaData(NMIllustrationMeta meta)
        {
            this.meta = meta;
        }

        public override int Id
        {
            get {
                return meta.Id;
            }
        }

        public override string PictureName
        {
            get
            {
                return meta.PictureName;
            }
        }

        public override int JumpId {
            get {
                return meta.JumpId;
            }
        }


    }
}
