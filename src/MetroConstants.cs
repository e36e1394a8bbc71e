/// <summary>
/// Holds two compile-time string constants: a version string and a Windows Store protocol link.
/// </summary>
public class MetroConstants
{
    public const string windows8_1Version = "1.1.0.3";
    public const string StoreLinkWindows8_1 = "ms-windows-store:REVIEW?PFN=YOUR_PACKAGE_FAMILY_NAME";
}
