using System.Collections.Generic;

namespace Assets.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// The entries joined by commas in list order, e.g. { 1, 3 } gives "1,3" and an empty list
        /// gives "". Two lists give the same string only when they hold the same entries in the
        /// same order.
        /// </summary>
        public static string ReturnString(this List<int> list)
        {
            return string.Join(",", list);
        }
    }
}
