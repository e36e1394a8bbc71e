/// <summary>
/// Holds fixed string constants: a debug prefix, a language name and three level labels.
/// </summary>
public class LanguageConstants
{
	public const string debugString = "DEF_";
	public const string languageName = "Default";

	public const string NOTSET = "NOT SET";
	public const string LEVEL_1 = "LEVEL 1";
	public const string LEVEL_2 = "LEVEL 2";
}
