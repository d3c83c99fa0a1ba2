namespace RalnoVan.WiFi
{
	/// <summary>
	/// Names of the theme colours the Windows converters ask for.
	/// </summary>
	public enum ColorNameEnum
	{
		Spinach1,
		Spinach2,
		Orange,
		Red3
	}
}
