/// <summary>
/// Returns the element, or the fallback when its reference is null; the object cast skips any
/// overloaded equality.
/// </summary>
public static class OptionalParameterExtensions
{
  public static T OrIfNullThen<T>(this T element, T defaultValue) where T : class
  {
    if ((object) element == null)
      return defaultValue;
    return element;
  }
}
