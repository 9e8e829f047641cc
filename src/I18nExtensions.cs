/// <summary>
/// key.__() is I18n.__(key).
/// </summary>
public static class I18nExtensions {
    public static string __(this string key, params object[] args) {
        return I18n.__(key, args);
    }
}
