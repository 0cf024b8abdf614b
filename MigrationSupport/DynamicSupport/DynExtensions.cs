using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace System
{
    /// <summary>
    /// Extension points for the System.Dyn class
    /// </summary>
    public static class DynExtensions
    {
        /// <summary>
        /// This extension method allows for extracting members based on their name and the number of arguments (regardless of a parameter array)
        /// </summary>
        /// <param name="members">an IEnumerable of members to search (e.g., result of: Assembly.GetExecutingAssembly().GetMembers() or result of obj.GetType().GetMethods(), or an IEnumerable of MemberInfo</param>
        /// <param name="MemberName">the name of the member</param>
        /// <param name="length">the number of parameters (regardless or in 'params' array</param>
        public static IEnumerable<MethodInfo> OrParamArray(this IEnumerable<MethodInfo> members, string MemberName, int length)
        {
            var res1 = members.Where(m => m.Name == MemberName && m.GetParameters().Length == length);
            // Exact parameter-count matches take priority, and the params-array fallback is used
            // only when there are none. Both results are lazy queries over members.
            if (res1.Count() > 0) return res1;

            return members.Where(m =>
            {
                if (m.Name != MemberName) return false;
                var parms = m.GetParameters();
                bool par = false;
                // A method with one extra trailing parameter marked params also matches. For
                // example, length 2 matches (a, b, params object[] rest).
                if (parms.Length == length + 1)
                    par = parms.Last().GetCustomAttributes(typeof(ParamArrayAttribute), true).Length > 0;
                return parms.Length == length || par;
            });
        }
    }
}
