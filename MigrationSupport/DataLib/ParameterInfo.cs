/*
 * Holds a read-only description of one parameter, set once by the constructor and exposed through
 * IParameterInfo, with a ToString that renders it for display.
 */
using System;
using System.Data;

namespace MigrationSupport.DataLib {
	public class ParameterInfo : IParameterInfo
	{
		public ParameterInfo(string parameterName, int providerType, object value, bool allowNull) {
			ParameterName = parameterName;
			ProviderType = providerType;
			Value = value;
			AllowDbNull = allowNull;
		}

		#region IParameterInfo Members

		public string ParameterName { get; private set; }

		public int ProviderType { get; private set; }

		public object Value { get; private set; }

		public bool AllowDbNull { get; private set; }

		#endregion

		//methods
		public override string ToString() {
			string result = "";
			result = ParameterName;
			result += (AllowDbNull) ? " - nullable" : "";
			string value = "";
			// DBNull is tested before null. For example, '@Id', nullable, value 5 and ProviderType
			// SqlDbType.Int gives '@Id - nullable - 5 - Int'.
			if (Value == DBNull.Value) value = "DBNULL";
			else if (Value == null) value = "NULL";
			else value = Value.ToString();
			result = result + " - " + value;
			// ProviderType is read as a SqlDbType, so the enum member's name is printed.
			result = result + " - " + ((SqlDbType) ProviderType).ToString();
			return result;
		}
	}
}
