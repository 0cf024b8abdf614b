/*
 * Enumerates resume-next handling levels; None, with value zero, is the default.
 */
using System.Reflection.Emit;

namespace MigrationSupport.ILInjection.Classes.Emit
{
    #region ResumeNextLevel
    public enum ResumeNextLevel
    {
        None,
        SimpleTryCatch,
        DeepTryCatch,
        ILParseTesting
    }
    #endregion
}
