/*
 * Marks the starts of try, catch and finally clauses, plus the ends of try and catch.
 */
namespace MigrationSupport.Utilities.ILInjection
{
    internal enum ErrorHandlingType
    {
        Try,
        Catch,
        Finally,
        EndTry,
        EndCatch
    }
}
