/*
 * Exposes one column of a recordset's current row by ordinal, reading metadata from the schema
 * table and values from the recordset. Setting Value follows a guarded edit path. Server-side
 * cursors are rejected, null becomes DBNull and unchanged values are ignored. The WillChangeField
 * handler may then cancel, after which the value is coerced to the column type and written inside
 * BeginEdit/EndEdit. The recordset's reader is refreshed, the parent is marked as having pending
 * updates, and FieldChangeComplete is raised.
 */
using System;
using System.Data;
using System.Data.Common;

namespace MigrationSupport.DataLib
{
	public abstract class Field<TDbTypeEnum, TRecordset> : IField, IField<TDbTypeEnum> where TDbTypeEnum : struct
		where TRecordset : IRecordset
	{
		/// <summary>
		/// Replacement stored by CleanValue when a value for a DateTime column cannot be parsed as
		/// a date.
		/// </summary>
		internal static readonly DateTime _minDate = new DateTime(1899, 12, 30);

		public Field()
		{

		}
		internal Field(TRecordset recordset, int ordinal)
		{
			this.Recordset = recordset;
			this.Ordinal = ordinal;
		}

		/// <summary>
		/// For string columns this is the character count of the current value; DBNull fails the
		/// as-string cast and gives 0, and any non-string column gives -1.
		/// </summary>
		public int ActualSize
		{
			get
			{
				var type = Recordset.GetFieldType(Ordinal);
				if (type == typeof(string))
				{
					var data = Recordset.GetValue(Ordinal) as string;
					if (data == null)
						return 0;
					return data.Length;
				}
				return -1;
			}
		}

		public Type DataType
		{
			get { return Recordset.GetFieldType(Ordinal); }
		}
		public int DefinedSize
		{
			// The (int) cast requires ColumnSize to be a boxed int; a DBNull there throws
			// InvalidCastException.
			get { return (int)Recordset.SchemaTable.Rows[Ordinal][SchemaTableColumn.ColumnSize]; }
		}
		public string Name
		{
			get { return Recordset.SchemaTable.Rows[Ordinal][SchemaTableColumn.ColumnName].ToString(); }
		}
		public byte NumericScale
		{
			get { return Recordset.SchemaTable.Rows[Ordinal][SchemaTableColumn.NumericScale].ToByteOrDefault(); }
			set
			{
				Recordset.SchemaTable.Rows[Ordinal][SchemaTableColumn.NumericScale] = value;
			}
		}
		public int Ordinal { get; private set; }

		/// <summary>
		/// Rows without an Original version, such as added rows not yet accepted, give null instead
		/// of throwing.
		/// </summary>
		public object OriginalValue
		{
			get
			{
				if (Recordset.CurrentRow.HasVersion(DataRowVersion.Original))
					return Recordset.CurrentRow[Ordinal, DataRowVersion.Original];
				return null;
			}
		}
		public byte Precision
		{
			get { return Recordset.SchemaTable.Rows[Ordinal][SchemaTableColumn.NumericPrecision].ToByteOrDefault(); }
			set
			{
				Recordset.SchemaTable.Rows[Ordinal][SchemaTableColumn.NumericPrecision] = value;
			}
		}
		public object UnderlyingValue
		{
			get { throw new NotImplementedException(); }
		}
		public object Value
		{
			get
			{
				return Recordset.GetValue(Ordinal);
			}
			set
			{
				var v = value;
				if (Recordset.CursorLocation == CursorLocationEnum.adUseServer)
					throw new Exception("Current Recordset does not support updating.");
				if (v == null)
					v = DBNull.Value;
				// Equals compares the boxed values, so writing the same value (or DBNull over
				// DBNull) raises no events and makes no edit.
				if (!Recordset.CurrentRow[Ordinal].Equals(v))
				{
					// A false result from the handler cancels the change silently, with no
					// exception and no error recorded.
					if (!Recordset.RaiseWillChangeField(this))
						return;
					// Dates are cleaned before type conversion, so a DateTime column receives
					// either a parsed DateTime or _minDate.
					v = CleanValue(v);
					v = ConvertToType(v, Recordset.Fields[Ordinal].DataType);
					Recordset.CurrentRow.BeginEdit();
					Recordset.CurrentRow[Ordinal] = v;
					Recordset.CurrentRow.EndEdit();
					Recordset.RefreshTableDataReader();
					if (Recordset.Parent != null)
					{
						Recordset.Parent.PendingUpdates = true;
					}
					Recordset.RaiseFieldChangeComplete(this);
				}
			}
		}

		/// <summary>
		/// For example, "true" becomes true through bool.TryParse, other text for a bool column
		/// goes through ToVal and any nonzero result means true, and "42" for an Int32 column
		/// becomes 42 through ChangeType. If ChangeType fails, the message goes to debug output and
		/// the value is returned unchanged, so the row assignment decides.
		/// </summary>
		private object ConvertToType(object obj, Type toType)
		{
			if (obj.GetType() == toType || obj is DBNull)
				return obj;
			if (obj is string && toType == typeof(bool))
			{
				bool temp;
				if (bool.TryParse(obj as string, out temp))
				{
					obj = temp;
				}
				else
				{
					obj = obj.ToVal() != 0;
				}
			}
			if (obj.GetType() != toType)
			{
				try
				{
					obj = Convert.ChangeType(obj, toType);
				}
				catch (Exception ex)
				{
					System.Diagnostics.Debug.WriteLine(ex.Message);
				}
				if (obj.GetType() == toType)
					return obj;
			}
			return obj;
		}

		/// <summary>
		/// For a DateTime column, the value's string form is parsed; for example "abc" yields
		/// _minDate. DBNull and values of non-date columns pass through unchanged.
		/// </summary>
		private object CleanValue(object val)
		{
			if (DataType == typeof(DateTime) && !(val is DBNull))
			{
				DateTime temp;
				if (DateTime.TryParse(val.ToString(), out temp))
					return temp;
				else
					return _minDate;
			}
			return val;
		}

		protected TRecordset Recordset { get; set; }

		public override string ToString()
		{
			// A DBNull value has an empty string form, so such a field prints as its name followed
			// by " - ".
			return Name + " - " + Value.ToString();
		}

		public int Status { get; set; }
		public int Attributes { get; set; }

		public object GetChunk(int Length)
		{
			return null;
		}

		public abstract TDbTypeEnum ProviderDbType
		{
			get;
		}

		public abstract object GetValueOrDefault();
	}

}
