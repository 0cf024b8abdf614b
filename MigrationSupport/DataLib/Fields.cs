/*
 * Holds an ordered list of field objects built from the recordset's columns, leaving out columns
 * flagged IsHidden in the schema table. Fields can be looked up by ordinal, name, boxed object or
 * enum, and the TryGet variants return null instead of failing. Append adds a column to the
 * recordset's DataTable, creating the data on demand, and adds a matching field. Delete removes a
 * column and recreates the later fields so their ordinals follow the shift.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace MigrationSupport.DataLib
{
	public abstract class Fields<TField, TDbTypeEnum, TRecordset> : List<TField>, IFields, IFields<TField> where TField : class, IField, IField<TDbTypeEnum>
							where TDbTypeEnum : struct
		where TRecordset : IRecordset
	{
		internal Fields(TRecordset recordset)
			: base()
		{
			this.Recordset = recordset;
			// The column count comes from the loaded Table if there is one, otherwise from the
			// live reader when the recordset is open; a closed recordset with no table gives an
			// empty list.
			var count = 0;
			if (Recordset.Table != null)
				count = Recordset.Table.Columns.Count;
			else if (!Recordset.IsClosed)
				count = Recordset.FieldCount;
			for (var i = 0; i < count; i++)
			{
				var isHidden = false;
				// IsHidden is read only when the schema table has that column; schema rows are
				// indexed by column ordinal.
				if (Recordset.SchemaTable != null && Recordset.SchemaTable.Columns.Contains(SchemaTableColumnExtended.IsHidden))
					isHidden = Recordset.SchemaTable.Rows[i][SchemaTableColumnExtended.IsHidden].ToBooleanOrDefault();
				if (!isHidden)
					this.Add(CreateField(i));
			}
		}

		public abstract void Append(string name, TDbTypeEnum dbType, int definedSize = -1, object fieldValue = null);

		protected abstract TField CreateField(int ordinal);
		public TRecordset Recordset { get; private set; }
		/// <summary>
		/// An unknown name returns null (the default of the class type TField) instead of throwing.
		/// </summary>
		public TField this[string columnName]
		{
			get
			{
				if (!Recordset.HasColumn(columnName))
					return default(TField);
				var ordinal = Recordset.GetOrdinal(columnName);
				return this[ordinal];
			}
		}

		public new TField this[int ordinal]
		{
			get
			{
				return base[ordinal];
			}
		}

		/// <summary>
		/// A boxed int is used as an ordinal and anything else as a name: 2 gives the third entry,
		/// while "2" looks for a column named "2".
		/// </summary>
		public TField this[object columnName]
		{
			get
			{
				if (columnName is int)
					return this[(int)columnName];
				return this[Convert.ToString(columnName)];
			}

		}

		/// <summary>
		/// The enum's numeric value is used as the ordinal, so the enum members must be declared in
		/// column order.
		/// </summary>
		public TField this[Enum columnEnum]
		{
			get
			{
				return this[Convert.ToInt32(columnEnum)];
			}
		}



		IField IFields.this[int ordinal]
		{
			get
			{
				return this[ordinal];
			}
		}

		IField IFields.this[string columnName]
		{
			get
			{
				return this[columnName];
			}
		}

		IField IFields.this[object columnName]
		{
			get
			{
				if (columnName is int)
					return this[(int)columnName];
				return this[Convert.ToString(columnName)];
			}
		}

		IField IFields.this[Enum columnEnum]
		{
			get { return this[columnEnum]; }
		}

		/// <summary>
		/// Append is refused on an open server-cursor recordset. A missing or null value becomes
		/// DBNull, and a real value is accepted only when the recordset is open.
		/// </summary>
		public void Append(string name, Type type, int definedSize = -1, object fieldValue = null)
		{
			DataColumn dataColumn;

			if ((!Recordset.IsClosed && Recordset.CursorLocation == CursorLocationEnum.adUseServer))
				throw new Exception("Operation is not allowed in this context.");

			if (Recordset.Table == null)
				Recordset.InitializeRecordsetData();

			// Type.Missing, used for omitted COM-style arguments, is treated the same as passing
			// no value.
			if (fieldValue == null || fieldValue.GetType() == Type.Missing.GetType())
				fieldValue = DBNull.Value;

			if (fieldValue != DBNull.Value && Recordset.IsClosed)
				throw new Exception("Arguments are of the wrong type, are out of acceptable range, or are in conflict with one another.");

			dataColumn = Recordset.Table.Columns.Add(name, type);

			this.Add(CreateField(dataColumn.Ordinal));
			// MaxLength is set only for string columns; the default of -1 means DataColumn applies
			// no length limit.
			if (type == typeof(string))
				dataColumn.MaxLength = definedSize;
			if (fieldValue != DBNull.Value)
			{
				// On an empty table, a blank row is added and AbsolutePosition, which is 1-based,
				// is moved to it; the value is then written to Rows[0].
				if (Recordset.Table.Rows == null || Recordset.Table.Rows.Count == 0)
				{
					Recordset.Table.Rows.Add(Recordset.Table.NewRow());
					Recordset.AbsolutePosition = Recordset.Table.Rows.Count;
				}
				Recordset.Table.Rows[Recordset.AbsolutePosition - 1][dataColumn] = fieldValue;
			}
		}
		/// <summary>
		/// Returns null when no table is loaded or the column is absent, instead of throwing as a
		/// name lookup could.
		/// </summary>
		public TField TryGet(string columnName)
		{
			if (Recordset.Table != null)
			{
				if (Recordset.Table.Columns.Contains(columnName))
					return this[columnName];
			}
			return default(TField);
		}
		public TField TryGet(int ordinal)
		{
			if (Recordset.Table != null)
			{
				// Accepts only ordinals from 0 to Columns.Count minus 1; anything else gives null.
				if (ordinal >= 0 && Recordset.Table.Columns.Count > ordinal)
					return this[ordinal];
			}
			return default(TField);
		}

		public TField TryGet(Enum columnEnum)
		{
			return TryGet(Convert.ToInt32(columnEnum));
		}

		IField IFields.TryGet(string columnName)
		{
			return TryGet(columnName);
		}

		IField IFields.TryGet(int ordinal)
		{
			return TryGet(ordinal);
		}

		IField IFields.TryGet(Enum columnEnum)
		{
			return TryGet(columnEnum);
		}
		/// <summary>
		/// Removing column 1 of 4 shifts the fields for old columns 2 and 3 down to list positions
		/// 1 and 2, and the loop recreates them with those ordinals.
		/// </summary>
		public void Delete(int index)
		{
			Recordset.Table.Columns.RemoveAt(index);
			RemoveAt(index);
			for (var i = index; i < Count; i++)
				base[i] = CreateField(i);    // the later fields move down one column
		}
	}
}
