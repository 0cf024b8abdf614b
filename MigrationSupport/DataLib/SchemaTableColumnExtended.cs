namespace MigrationSupport.DataLib
{
    /// <summary>
    /// Names of the schema table columns that System.Data.Common.SchemaTableColumn does not hold.
    /// </summary>
    public static class SchemaTableColumnExtended
    {
        /// <summary>
        /// Each value is the exact column name in a schema table, so spelling and case must match.
        /// </summary>
        public const string AllowDBNull = "AllowDBNull";
        public const string BaseCatalogName = "BaseCatalogName";
        public const string HasDefaultValue = "HasDefaultValue";
        public const string IsAutoIncrement = "IsAutoIncrement";
        public const string IsHidden = "IsHidden";
        public const string IsReadOnly = "IsReadOnly";
    }
}
