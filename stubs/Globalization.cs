// Stand-in for Materialise.Globalization: no translations ship, so LOCALIZE() gives the text as it is.
namespace Materialise.Globalization
{
    public static class StringExtensions
    {
        public static string LOCALIZE(this string text)
        {
            return text;
        }
    }
}
