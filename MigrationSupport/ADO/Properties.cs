namespace MigrationSupport.ADO
{
    /// <summary> collection of Field Properties </summary>
    /// <remarks> Unused in PolyPM - define to prevent compile-lazy usages </remarks>
    internal class Properties
    {
    }
}
