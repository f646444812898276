/*
 * Adapts an NMIntroduceMeta record to IntroduceMetaData. Name and Content go through
 * Localization.Translate with the stored code on every read, while Id, TypeId and FormulaName are
 * returned untranslated.
 */
using LitJson;

namespace VLabPlatform
{
   internal class NMIntroduceMetaData : IntroduceMetaData
   {
      private readonly NMIntroduceMeta meta;
      /// <summary>
      /// Passed to Localization.Translate along with each text.
      /// </summary>
      private readonly string code;
      private IVLabPlatContext context;

      public NMIntroduceMetaData( IVLabPlatContext context, string code, NMIntroduceMeta meta )
      {
         this.code = code;
         this.meta = meta;
         this.context = context;
      }

      public override int Id
      {
         get
         {
            return meta.Id;
         }
      }

      public override string Name
      {
         get
         {
            // Not cached: each read calls Translate again.
            return Localization.Translate( context, code, meta.Name );
         }
      }

      public override string FormulaName
      {
         get
         {
            return meta.Formula;
         }
      }

      public override int TypeId
      {
         get
         {
            return meta.TypeId;
         }
      }

      public override string Content
      {
         get
         {
            return Localization.Translate( context, code, meta.Content );
         }
      }
   }
}
