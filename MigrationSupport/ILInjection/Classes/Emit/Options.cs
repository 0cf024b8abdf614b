using System;
using System.Collections.Generic;

namespace MigrationSupport.ILInjection.Classes.Emit
{
    /// <summary>
    /// How On Error Resume Next code is run: the resume level, and what is done with each error.
    /// </summary>
    public class Options
    {
        public Options()
        {
            // DeepTryCatch is the default resume level.
            ResumeNext = ResumeNextLevel.DeepTryCatch;
            Exceptions = new List<Exception>();
        }

        public ResumeNextLevel ResumeNext { get; set; }

        /// <summary>Keep every error in Exceptions.</summary>
        public bool LogExceptions { get; set; }

        /// <summary>
        /// Created in the constructor, so it is never null here. Callers can add to it or clear it
        /// but not replace it.
        /// </summary>
        public List<Exception> Exceptions { get; private set; }

        /// <summary>Called with each error after it is recorded.</summary>
        public Action<Exception> ExceptionAction { get; set; }

        /// <summary>Receives the messages of the IL rewriting.</summary>
        public Action<string> LogAction { get; set; }

        /// <summary>Receives each re-emitted instruction with its message.</summary>
        public Action<ILInstruction, string> LogInstructionAction { get; set; }
    }
}
