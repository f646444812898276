/*
 * Defines NewModuleConfigMeta, the JSON shape of a module configuration's metadata file, and
 * NewModuleConfigMetaData, which serves it through AbstractConfigMetaData. Almost every property
 * forwards straight to the deserialized record, and MetaObject hands that same record to the base
 * class. IsIntact differs: in local run-time mode it reads true whatever the stored flag says, and
 * its setter writes into the shared record.
 */
using Newtonsoft.Json;


namespace VLabPlatform
{
   /// <summary>
	///  新的验证实验配置元数据对象
	/// </summary>
	public class NewModuleConfigMeta
   {
      /// <summary>
      /// Newtonsoft fills these internal setters because each property carries JsonProperty; the
      /// keys are the PascalCase names shown.
      /// </summary>
      [JsonPropertyAttribute( "Code" )]
      public string Code { get; internal set; }

      [JsonPropertyAttribute( "Name" )]
      public string Name { get; internal set; }

      [JsonPropertyAttribute( "Id" )]
      public string Id { get; internal set; }

      [JsonPropertyAttribute( "Version" )]
      public string Version { get; internal set; }

      [JsonPropertyAttribute( "ModelVersion" )]
      public string ModelVersion { get; internal set; }

      [JsonPropertyAttribute( "MinEngineVersion" )]
      public string MinEngineVersion { get; internal set; }

      [JsonPropertyAttribute( "MinPlayerVersion" )]
      public string MinPlayerVersion { get; internal set; }

      [JsonPropertyAttribute( "ResourceType" )]
      public string ResourceType { get; internal set; }

      [JsonPropertyAttribute( "ChangeContent" )]
      public string ChangeContent { get; internal set; }

      [JsonPropertyAttribute( "Format" )]
      public string Format { get; internal set; }

      [JsonPropertyAttribute( "ReleaseNumber" )]
      public string ReleaseNumber { get; internal set; }

      [JsonPropertyAttribute( "TemplateId" )]
      public string TemplateId { get; internal set; }

      [JsonPropertyAttribute( "TemplateVersion" )]
      public string TemplateVersion { get; internal set; }

      /// <summary>
      /// A missing IsIntact key leaves false.
      /// </summary>
      [JsonPropertyAttribute( "IsIntact" )]
      public bool IsIntact { get; internal set; }
	}

	/// <summary>
	///  新验证实验配置的元数据类。
	/// </summary>
	internal class NewModuleConfigMetaData : AbstractConfigMetaData
   {
      private readonly NewModuleConfigMeta meta;

		public NewModuleConfigMetaData( IVLabPlatContext context, NewModuleConfigMeta meta )
         :base(context)
		{
			this.meta = meta;
		}

		public override string Code
		{
			get { return meta.Code; }
		}

		public override string Name
		{
			get { return meta.Name; }
		}

		public override string Id
		{
			get { return meta.Id; }
		}

		public override string Version
		{
			get { return meta.Version; }
		}

		/// <summary>
		/// ReleaseNum and ReleaseNumber both read the record's ReleaseNumber field.
		/// </summary>
		public override string ReleaseNum
		{
			get { return meta.ReleaseNumber; }
		}

		public override string ModelVersion
		{
			get { return meta.ModelVersion; }
		}

		public override string MinEngineVersion
		{
			get { return meta.MinEngineVersion; }
		}

		public override string MinPlayerVersion
		{
			get { return meta.MinPlayerVersion; }
		}

		public override string ResourceType
		{
			get { return meta.ResourceType; }
		}

		public override string ChangeContent
		{
			get { return meta.ChangeContent; }
		}

		public override string Format
		{
			get { return meta.Format; }
		}

		public override string ReleaseNumber
		{
			get { return meta.ReleaseNumber; }
		}

		public override string TemplateId
		{
			get { return meta.TemplateId; }
		}

		public override string TemplateVersion
		{
			get { return meta.TemplateVersion; }
		}

		public override bool IsIntact
		{
         get
         {
            // Local mode treats every configuration as intact; only other modes consult the stored
            // flag.
            if ( context.Config.RunTimeMode == RunTimeMode.Local )
               return true;
            return meta.IsIntact;
         }
         internal set
         {
            // Writes into the record itself, so MetaObject sees the new value too, though reads in
            // local mode still return true.
            meta.IsIntact = value;
         }
		}

      /// <summary>
      /// Returns the record instance that the properties read, not a copy.
      /// </summary>
      protected override object MetaObject
      {
         get { return meta; }
      }
   }
	
}
