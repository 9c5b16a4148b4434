// The special attacks' data the specials settings prefab and the symbol textures are built from.
namespace Host
{
	public static partial class GameData
	{
		#region Specials (SpecialsSettings, Resources "Specials/<symbol>")

		/// <summary>ScrapeSymbolQTE's templates (SpecialsSettings.scrapeQTE.scrapeTemplateNames), textures under Resources/Specials.</summary>
		public static readonly string[] ScrapeSymbols = { "ScrapeSymbol_Rune" };
		/// <summary>Side of a symbol texture, in pixels.</summary>
		public const int ScrapeSymbolSize = 32;

		/// <summary>The circle QTEs: the circle's scale swings over CenterSize ± SizeDelta (the second circle of the double one a size larger).</summary>
		public const float CircleCenterSize = 4f;
		public const float CircleSizeDelta = 3f;
		public const float CircleTimeMultiplier = 3f;

		#endregion
	}
}
