using System;


namespace MigrationSupport.ADO
{
		/// <summary>
		/// WillChangeField  - Indicates that one or more Field objects are about to be changed.
		/// </summary>
		public class WillChangeFieldEvent
		{
			/// <summary>
			/// cFields  - The number of Field objects in the fields array.
			/// </summary>
			public int cFields;
			/// <summary>
			/// fields   - The Field objects that changed.
			/// </summary>
			public object fields;
			/// <summary>
			/// adStatus - A pointer to an EventStatusEnum value. On entry, the current value of EventStatusEnum. 
			/// On exit, the value that you set within your event handler routine. Check this value to determine 
			/// whether or not ADO should continue with this operation when exiting the event handler routine. 
			/// If you set this value to adStatusUnwantedEvent, the operation will not proceed for any registered listeners. 
			/// The default is adStatusOK.
			/// </summary>
			public EventStatusEnum	adStatus = EventStatusEnum.adStatusOK;
			public Recordset	pRecordset;
			/// <summary>
			/// Takes the field array by reference and stores it as the fields object; cFields is
			/// its length at construction. A null list throws here.
			/// </summary>
			internal WillChangeFieldEvent(Field[] fieldlist, Recordset recordset)
			{
				cFields = fieldlist.Length;
				fields = fieldlist;
				pRecordset = recordset;
			}
			/// <summary>
			/// adStatus is copied in by value despite ref, so a handler's change shows only in this
			/// object's adStatus field, not in the caller's variable.
			/// </summary>
			public WillChangeFieldEvent(int cFields, object fields, ref EventStatusEnum adStatus, Recordset pRecordset)
			{
				this.cFields = cFields;
				this.fields = fields;
				this.adStatus = adStatus;
				this.pRecordset = pRecordset;
			}

		}
		/// <summary>
		/// FieldChangeComplete - Indicates that one or more field changes have completed successfully.
		/// </summary>
		public class FieldChangeCompleteEvent
		{
			/// <summary>
			/// cFields  - The number of Field objects in the fields array.
			/// </summary>
			public int cFields;
			/// <summary>
			/// fields   - The Field objects that changed.
			/// </summary>
			public object fields;
			/// <summary>
			/// pError   - A pointer to an Error object if an error occurred or a Nothing pointer if no error occurred. 
			/// The Error object contains information about the error.
			/// </summary>
			public Error	pError = new Error(0);
			/// <summary>
			/// adStatus - A pointer to an EventStatusEnum value. On entry, the current value of EventStatusEnum. 
			/// On exit, the value that you set within your event handler routine. Check this value to determine whether 
			/// or not ADO should continue with this operation when exiting the event handler routine. If you set this value 
			/// to adStatusUnwantedEvent, the operation will not proceed for any registered listeners.
			/// </summary>
			public EventStatusEnum adStatus = EventStatusEnum.adStatusOK;
			public Recordset pRecordset;
			/// <summary>
			/// Same rule as WillChangeFieldEvent: the count comes from the array length, and pError
			/// starts as an Error built with 0 rather than null.
			/// </summary>
			internal FieldChangeCompleteEvent(Field[] fieldlist, Recordset recordset)
			{
				cFields = fieldlist.Length;
				fields = fieldlist;
				pRecordset = recordset;
			}
		}
		/// <summary>
		/// WillChangeRecordindicates that one or more records are about to be changed.
		/// </summary>
		public class WillChangeRecordEvent
		{
			public EventReasonEnum	adReason;	//Indicates the reason for the event.
			/// <summary>
			/// cRecords - The number of records that are about to change. This number indicates the number of records affected, 
			/// which is not how many records you will have after the operation.
			/// </summary>
			public int	cRecords;
			/// <summary>
			/// adStatus - A pointer to an EventStatusEnum value. On entry, the current value of EventStatusEnum. 
			/// On exit, and the value that you set within your event handler routine. Check this value to determine 
			/// whether or not ADO should continue with this operation when exiting the event handler routine. If you 
			/// set this value to adStatusUnwantedEvent, the operation will not proceed for any registered listeners.
			/// </summary>
			public EventStatusEnum	adStatus = EventStatusEnum.adStatusOK;
			public Recordset	pRecordset;
			/// <summary>
			/// The count is stored as given, with no check against the recordset's size; zero or
			/// negative values pass through unchanged.
			/// </summary>
			internal WillChangeRecordEvent(EventReasonEnum reason, int count, Recordset recordset)
			{
				adReason = reason;
				cRecords = count;
				pRecordset = recordset;
			}
		}
		/// <summary>
		/// RecordChangeComplete - Indicates that one or more changes to records in the Recordset have completed successfully.
		/// </summary>
		public class RecordChangeCompleteEvent
		{
			//Indicates the reason for the event.
			public EventReasonEnum	adReason;
			/// <summary>
			/// cRecords - The number of records that were affected.
			/// </summary>
			public int	cRecords;
			/// <summary>
			/// pError   - A pointer to an Error object if an error occurred or a Nothing pointer if no error occurred.
			/// </summary>
			public Error	pError = new Error(0);
			/// <summary>
			/// adStatus - The EventStatusEnum value of the event.
			/// </summary>
			public EventStatusEnum	adStatus = EventStatusEnum.adStatusOK;
			public Recordset	pRecordset;
			internal RecordChangeCompleteEvent(EventReasonEnum reason, int count, Recordset recordset)
			{
				adReason = reason;
				cRecords = count;
				pRecordset = recordset;
			}
		}
		/// <summary>
		/// RecordsetChangeComplete - Indicates that a pending change has been completed successfully on the Recordset.
		/// </summary>
		public class RecordsetChangeCompleteEvent
		{
			public EventReasonEnum	adReason;
			/// <summary>
			/// pError   - A pointer to an Error object if an error occurred or a Nothing pointer if no error occurred.
			/// </summary>
			public Error	pError = new Error(0);
			/// <summary>
			/// adStatus - The EventStatusEnum value of the event.
			/// </summary>
			public EventStatusEnum	adStatus = EventStatusEnum.adStatusOK;
			public Recordset	pRecordset;
			internal RecordsetChangeCompleteEvent(EventReasonEnum reason, Recordset recordset)
			{
				adReason = reason;
				adReason = reason;
				pRecordset = recordset;
			}
		}
		public class TableProperties
		{
			Recordset m_Recordset;
			internal TableProperties(Recordset recordset)
			{
				m_Recordset = recordset;
			}

			/// <summary>
			/// Read-only and case-insensitive: "BaseCatalogName" and "basecatalogname" match alike.
			/// Any other name yields an empty string, not null or an exception. A null name throws.
			/// </summary>
			public object this[string propertyName]
			{
				get
				{
					switch(propertyName.ToLower())
					{
						case "basecatalogname": return m_Recordset.m_BaseCatalogName;
						default: return "";
					}
				}
			}
		}
		/// <summary>
		/// Snapshot of a recordset's bookmark and filter taken when built; later changes to the
		/// recordset do not update it.
		/// </summary>
		public class RecordsetPosition
		{
			internal object filt;
			internal Recordset pRecordset;
			internal int book;
			internal RecordsetPosition(Recordset recordset)
			{
				pRecordset = recordset;
				book = recordset.Bookmark;
				filt = recordset.Filter;
			}
			/// <summary>
			/// The filter is reapplied first, then the bookmark. A bookmark of zero or less is
			/// skipped, leaving the position wherever the filter assignment left it.
			/// </summary>
			public void RestorePosition()
			{
				pRecordset.Filter = filt;
				if (book > 0)
					pRecordset.Bookmark = book;
			}
		}
}
