/*
 * Holds a snake_case JSON record for a module configuration and exposes it through
 * AbstractConfigModuleData. Identity, version and status come straight from the record, while
 * PackageUrl is rewritten through the service's TransCdnAddress on each read. ReadMetaData loads
 * the local metadata file at MetaFilePath into NewModuleConfigMetaData, which carries the
 * PascalCase fields such as minimum versions and intactness.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using WebRequestMRCore;


namespace VLabPlatform
{
	internal class NewModuleConfig
	{
		/// <summary>
		/// Keys here are snake_case, unlike the PascalCase keys of NewModuleConfigMeta in the
		/// metadata file.
		/// </summary>
		[JsonPropertyAttribute( "id" )]
		public string Id { get; internal set; }

		[JsonPropertyAttribute( "version" )]
		public string Version { get; internal set; }

		[JsonPropertyAttribute( "release_num" )]
		public string ReleaseNum { get; internal set; }

		[JsonPropertyAttribute( "status" )]
		public string Status { get; internal set; }

		[JsonPropertyAttribute( "package_url" )]
		public string PackageUrl { get; internal set; }

		[JsonPropertyAttribute( "code" )]
		public string Code { get; internal set; }

		[JsonPropertyAttribute( "name" )]
		public string Name { get; internal set; }
	}

   internal class NewModuleConfigData : AbstractConfigModuleData
   {
      private readonly NewModuleConfig config;

      public NewModuleConfigData( IVLabPlatContext context, NewModuleConfig config )
         : base(context)
      {
         this.config = config;
      }

      public override string Code
      {
         get { return config.Code; }
      }

      public override string Name
      {
         get
         {
            return config.Name;
         }
      }

      public override string Id
      {
         get { return config.Id; }
      }

      public override string Version
      {
         get { return config.Version; }
      }

      public override string PackageUrl
      {
         get
         {
            // An empty or missing URL returns empty without calling the service.
            if ( string.IsNullOrEmpty( config.PackageUrl ) )
               return string.Empty;
            // The raw address is not returned; the service's translated form is.
            return context.Service.TransCdnAddress( config.PackageUrl );
         }
      }

      public override string Status
      {
         get { return config.Status; }
      }

      public override string ReleaseNum
      {
         get { return config.ReleaseNum; }
      }

      internal override AbstractConfigMetaData ReadMetaData()
      {
         // Every failure gives null: no file, a null parse result, or an exception, which is
         // logged.
         if ( !File.Exists( MetaFilePath ) )
            return null;

         try
         {
            var meta = JsonConvert.DeserializeObject<NewModuleConfigMeta>( FileReader.ReadStringFromFile( MetaFilePath ) );
            if ( meta != null )
               return new NewModuleConfigMetaData( context, meta );
         }
         catch ( Exception ex )
         {
            LogUtility.LogError( "[NewModuleConfigData] ReadMetaData exception: {0}\r\n{1}", ex.Message, ex.StackTrace );
         }

         return null;
      }
   }
}
