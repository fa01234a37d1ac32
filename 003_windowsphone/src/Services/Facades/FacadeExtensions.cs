namespace Cyvotra.Services.Facades
{
  public static class FacadeExtensions
  {

    /// <summary>
    /// If any property from a facade accesses the cyvotra API, it's return value might be null
    /// This method checks the properties return value and returns an empty string instead of null
    /// </summary>
    public static string AsCheckedProperty(this string self)
    {
      // Only null is replaced; empty or whitespace strings pass through unchanged.
      return self ?? string.Empty;
    }
  }
}
