/*
 * Extension form of string.Format: for example, "HtRp_{0}".FormatWith(5) gives "HtRp_5".
 */
namespace Ixletro.Client.BootLoader.Core.Extensions
{
    public static class StringExtensions
    {
        public static string FormatWith(this string str, params object[] args)
        {
            return string.Format(str, args);
        }
    }
}
