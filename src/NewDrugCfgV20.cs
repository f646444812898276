/*
 * Declares the Newtonsoft mapping for a V20 drug configuration: one drug record with code, name,
 * container, proportion type and version, holding a list of ingredient records. Ingredient values
 * stay text apart from IngredientAmount. Typed parsing happens later, as in
 * NewDrugCfgSrcHelper.Translate, which reads only the first ingredient.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace VLabPlatform
{
	#region V20

	/// <summary>
	/// 新药品配置的源对象 V20版。一个药品对应多种成分。
	/// </summary>
	internal class NewDrugCfgV20Trick
	{
		/// <summary>
		/// 药品的ABName。
		/// </summary>
		[JsonPropertyAttribute( "Code" )]
		public string Code { get; internal set; }
		/// <summary>
		/// 药品依赖的容器的ABName
		/// </summary>
		[JsonPropertyAttribute( "ContainerCode" )]
		public string ContainerCode { get; internal set; }
		/// <summary>
		/// 药品的名称。
		/// </summary>
		[JsonPropertyAttribute( "Name" )]
		public string Name { get; internal set; }
		/// <summary>
		/// 药品的组成。
		/// </summary>
		[JsonPropertyAttribute( "Ingredient" )]
		public List<DrugIngredientV20Trick> Ingredientes { get; internal set; }
		/// <summary>
		/// 药品的容器的名称
		/// </summary>
		[JsonPropertyAttribute( "ContainerName" )]
		public string ContainerName { get; internal set; }
		/// <summary>
		/// 药品的比值类型。
		/// </summary>
		[JsonPropertyAttribute( "ProportionType" )]
		public string ProportionType { get; internal set; }
		/// <summary>
		/// 药品或容器的版本。
		/// </summary>
		[JsonPropertyAttribute( "Version" )]
		public string Version { get; internal set; }
	}

	/// <summary>
	/// 药品V20配置中的药品组成
	/// </summary>
	internal class DrugIngredientV20Trick
	{
		/// <summary>
		/// Most ingredient keys reuse the DrugData-style JSON names, spelling included, so property
		/// and key differ in places: ID reads SoleID, Code reads DrugABName, ContainerId reads
		/// InstrumnetId and ContainerType reads InstrumnetType.
		/// </summary>
		[JsonPropertyAttribute( "Formula" )]
		public string Formula { get; internal set; }

		[JsonPropertyAttribute( "DependenceABName" )]
		public string DependencyCode { get; internal set; }

		/// <summary>
		/// Kept as text; Translate parses it as a double and logs on failure.
		/// </summary>
		[JsonPropertyAttribute( "DrugAmount" )]
		public string Amount { get; internal set; }

		[JsonPropertyAttribute( "UnitType" )]
		public string UnitType { get; internal set; }

		/// <summary>
		/// Translate parses this as an int for SoleID.
		/// </summary>
		[JsonPropertyAttribute( "SoleID" )]
		public string ID { get; internal set; }

		[JsonPropertyAttribute( "DrugABName" )]
		public string Code { get; internal set; }

		[JsonPropertyAttribute( "DrugName" )]
		public string Name { get; internal set; }

		[JsonPropertyAttribute( "DrugId" )]
		public string DrugId { get; internal set; }

		[JsonPropertyAttribute( "InstrumnetId" )]
		public string ContainerId { get; internal set; }

		[JsonPropertyAttribute( "PutInstrument" )]
		public string PutInstrument { get; internal set; }

		[JsonPropertyAttribute( "InstrumnetType" )]
		public string ContainerType { get; internal set; }

		[JsonPropertyAttribute( "Concentration" )]
		public string Concentration { get; internal set; }

		[JsonPropertyAttribute( "UsedSubject" )]
		public string Classificate { get; internal set; }

		[JsonPropertyAttribute( "DrugType" )]
		public string DrugType { get; internal set; }

		[JsonPropertyAttribute( "FlowType" )]
		public string FlowType { get; internal set; }

		/// <summary>
		/// Passed as text to DrugData.DependenceId without parsing.
		/// </summary>
		[JsonPropertyAttribute( "DependenceId" )]
		public string DependencyId { get; internal set; }

		[JsonPropertyAttribute( "IsClamped" )]
		public string IsClamped { get; internal set; }

		[JsonPropertyAttribute( "LabelType" )]
		public string LabelType { get; internal set; }

		[JsonPropertyAttribute( "SubDrug" )]
		public string SubDrug { get; internal set; }

		[JsonPropertyAttribute( "DrugCreateType" )]
		public string CreateType { get; internal set; }

		[JsonPropertyAttribute( "ExInfo" )]
		public string ExtraInfo { get; internal set; }



		/// <summary>
		/// The lowercase keys are separate JSON fields from Formula and DrugAmount; Newtonsoft
		/// prefers an exact-case key match, so "formula" and "Formula" fill different properties.
		/// </summary>
		[JsonPropertyAttribute( "inChi" )]
		public string IngredientInChi { get; internal set; }

		[JsonPropertyAttribute( "formula" )]
		public string IngredientFormula { get; internal set; }

		/// <summary>
		/// A double, unlike the other amounts: a missing key leaves 0, and a non-numeric value
		/// makes deserialization of the whole record fail.
		/// </summary>
		[JsonPropertyAttribute( "amount" )]
		public double IngredientAmount { get; internal set; }
	}
	#endregion V20
}
