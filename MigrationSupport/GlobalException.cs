/*
 * Keeps one error record per thread. Initialize copies an exception into it along with the results
 * of its Number and Desc extension methods, and Clear resets it to no exception, number zero and
 * an empty description.
 */
using System;

namespace MigrationSupport
{
    /// <summary>
    /// The VB6 Err object: the last error of this thread, with its number and description.
    /// </summary>
    public class GlobalException
    {
        /// <summary>
        /// ThreadStatic gives each thread its own field, so the getter creates the instance lazily
        /// on each thread's first access; a field initializer would run on only one thread.
        /// </summary>
        [ThreadStatic]
        private static GlobalException _instance;

        public static GlobalException Instance
        {
            get
            {
                if (_instance == null) _instance = new GlobalException();
                return _instance;
            }
        }

        public Exception Exception { get; private set; }

        public int Number { get; private set; }

        public string Description { get; private set; } = "";

        public static void Clear()
        {
            Instance.Exception = null;
            Instance.Number = 0;
            Instance.Description = "";
        }

        public static void Initialize(Exception ex)
        {
            Instance.Exception = ex;
            // Initialize reads ex directly, so passing null fails here.
            Instance.Number = ex.Number();
            Instance.Description = ex.Desc();
        }
    }
}
