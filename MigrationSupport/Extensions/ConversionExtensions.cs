namespace MigrationSupport.Extensions
{
  /// <summary>
  /// The VB6 conversions of System.SystemExtensions for files that do not import System.
  /// ToStr is generic so that it does not clash with SystemExtensions.ToStr where both are imported.
  /// </summary>
  public static class ConversionExtensions
  {
    public static string ReplaceStr (this string source, string find, string replace)
    {
      return System.SystemExtensions.ReplaceStr (source, find, replace);
    }

    /// <summary>
    /// The cast to object sends every T, value types included, to the object overload of
    /// SystemExtensions.ToStr.
    /// </summary>
    public static string ToStr<T> (this T value)
    {
      return System.SystemExtensions.ToStr ((object) value);
    }

    public static bool ToBool (this object value)
    {
      return System.SystemExtensions.ToBool (value);
    }
  }
}
