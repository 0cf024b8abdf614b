using System.Collections.Generic;
using System.Data.Common;
using System.Data;

namespace MigrationSupport.DataLib
{
    /// <summary>
    /// Will be used to build statements for Recordsets
    /// </summary>
    public interface IStatementBuilder
    {
        /// <summary>
        /// Used to check if Builder has all the necessary pieces are built and if it is ready to be used
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// This is a list of parameterInfos that will be generate parameters on a Command
        /// </summary>
        IList<IParameterInfo> ParameterInfos { get; }

        /// <summary>
        /// Row the statement is built for; exposed read-only, so callers cannot replace it.
        /// </summary>
        DataRow Row { get; }

        /// <summary>
        /// Information about tables
        /// </summary>
        TableInfo TableInfo { get; }

        void AddColumn(int columnIndex, DataRow schemaRow);
        /// <summary>
        /// Same as the other overload, but with an added parameterCount argument.
        /// </summary>
        void AddColumn(int columnIndex, DataRow schemaRow, int parameterCount);
    }
}
