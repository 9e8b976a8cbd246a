/// <summary>
/// Lists three dialogue entries, 天命人, 土地 and 金池, as plain enum values numbered from zero.
/// </summary>
public enum Enum_对话框
{
    天命人,
    土地,
    金池,
}
