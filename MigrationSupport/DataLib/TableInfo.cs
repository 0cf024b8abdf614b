using System.Data;
using System.Data.Common;
using System.Linq;

namespace MigrationSupport.DataLib
{
    /// <summary>
    /// Describes the base table behind one schema-table row and builds its bracketed, dot-joined
    /// name.
    /// </summary>
    public class TableInfo
    {
        private const string GENERIC_SEPERATOR = ".";

        #region Constructors

        /// <summary>
        /// this() runs first, so every name starts empty and both flags start false.
        /// </summary>
        public TableInfo(DataRow schemaRow)
            : this()
        {
            // Catalog and schema parts keep a trailing dot and the table part has none. For
            // example, Db, dbo and T become [Db].[dbo].[T].
            this.CatalogName = GetSchemaValue(schemaRow, SchemaTableColumnExtended.BaseCatalogName, GENERIC_SEPERATOR);
            this.SchemaName = GetSchemaValue(schemaRow, SchemaTableColumn.BaseSchemaName, GENERIC_SEPERATOR);
            this.TableName = GetSchemaValue(schemaRow, SchemaTableColumn.BaseTableName, string.Empty);

            // A catalog with no schema gets a lone dot as its schema. This gives [Db]..[T], which
            // resolves through the default schema.
            if (!string.IsNullOrWhiteSpace(this.CatalogName) && string.IsNullOrWhiteSpace(this.SchemaName))
                this.SchemaName = GENERIC_SEPERATOR;

            // Look for key fields
            if (schemaRow[SchemaTableColumn.IsKey].ToBooleanOrDefault(false))
                this.HasPrimaryKey = true;

            if (schemaRow[SchemaTableColumnExtended.IsAutoIncrement].ToBooleanOrDefault(false))
                this.HasAutoIncrementColumn = true;
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="TableInfo"/> class from being created.
        /// </summary>
        private TableInfo()
        {
            this.CatalogName = string.Empty;
            this.SchemaName = string.Empty;
            this.TableName = string.Empty;
            this.HasPrimaryKey = false;
            this.HasAutoIncrementColumn = false;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the name of the catalog.
        /// </summary>
        /// <value>
        /// The name of the catalog.
        /// </value>
        public string CatalogName { get; private set; }

        /// <summary>
        /// Gets the name of the fully qualified table.
        /// </summary>
        /// <value>
        /// The name of the fully qualified table.
        /// </value>
        public string FullyQualifiedTableName
        {
            get { return GetFullyQualifiedTableName(this.CatalogName, this.SchemaName, this.TableName); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has an auto increment column.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has auto increment column; otherwise, <c>false</c>.
        /// </value>
        public bool HasAutoIncrementColumn { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance has primary key.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has primary key; otherwise, <c>false</c>.
        /// </value>
        public bool HasPrimaryKey { get; private set; }

        /// <summary>
        /// Gets the name of the schema.
        /// </summary>
        /// <value>The name of the schema.</value>
        public string SchemaName { get; private set; }

        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        /// <value>The name of the table.</value>
        public string TableName { get; private set; }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets the name of the fully qualified table.
        /// </summary>
        /// <param name="schemaRow">The schema row.</param>
        /// <returns></returns>
        public static string GetFullyQualifiedTableName(DataRow schemaRow)
        {
            // Repeats the constructor's naming rules without building an instance. The two must
            // stay in step or the names will differ.
            string catalogName = string.Empty,
                schemaName = string.Empty,
                tableName = string.Empty;

            // Initialize table information
            catalogName = GetSchemaValue(schemaRow, SchemaTableColumnExtended.BaseCatalogName, GENERIC_SEPERATOR);
            schemaName = GetSchemaValue(schemaRow, SchemaTableColumn.BaseSchemaName, GENERIC_SEPERATOR);
            tableName = GetSchemaValue(schemaRow, SchemaTableColumn.BaseTableName, string.Empty);

            if (!string.IsNullOrWhiteSpace(catalogName) && string.IsNullOrWhiteSpace(schemaName))
            {
                // Use generic seperator to separate catalog from table/object name,
                // regardless of null or empty string for schema name.
                schemaName = GENERIC_SEPERATOR;
            }

            return GetFullyQualifiedTableName(catalogName, schemaName, tableName);
        }

        /// <summary>
        /// Sets a value indicating whether this instance has an auto increment column.
        /// </summary>
        /// <value>
        ///   <c>true</c> if has auto increment column; otherwise, <c>false</c>.
        /// </value>
        internal void SetHasAutoIncrementColumn(bool value)
        {
            HasAutoIncrementColumn = value;

        }

        /// <summary>
        /// Sets a value indicating whether this instance has primary key.
        /// </summary>
        /// <value>
        ///   <c>true</c> if has primary key; otherwise, <c>false</c>.
        /// </value>
        internal void SetHasPrimaryKey(bool value)
        {
            HasPrimaryKey = value;
        }

        /// <summary>
        /// Gets the name of the fully qualified table.
        /// </summary>
        /// <param name="catalogName">Name of the catalog.</param>
        /// <param name="schemaName">Name of the schema.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <returns></returns>
        private static string GetFullyQualifiedTableName(string catalogName, string schemaName, string tableName)
        {
            // Parts are joined with no separator of their own, because each part already ends with
            // its dot. With no catalog or schema, only [T] is returned.
            return string.Format("{0}{1}{2}", catalogName, schemaName, tableName);
        }

        /// <summary>
        /// Gets the schema value.
        /// </summary>
        /// <param name="schemaRow">The schema row.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="seperator">The seperator.</param>
        /// <returns>string</returns>
        private static string GetSchemaValue(DataRow schemaRow, string columnName, string seperator)
        {
            // DBNull and whitespace-only values give an empty part, with no brackets and no
            // separator.
            if (!string.IsNullOrWhiteSpace(schemaRow[columnName].ToString()))
                return string.Format("[{0}]{1}", schemaRow[columnName], seperator);
            else
                return string.Empty;
        }
        #endregion Methods
    }

}
