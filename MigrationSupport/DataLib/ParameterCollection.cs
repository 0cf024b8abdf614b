/*
 * Wraps a DbCommand's parameter collection so callers can use it through IList and
 * IDataParameterCollection while getting parameters back as ParameterType. Every member forwards
 * to the command's Parameters, so the wrapper holds no state of its own and any change shows at
 * once on the command. The typed Add is the one place with extra logic. It puts an '@' in front of
 * the name and, when that name is already present, updates the existing parameter in place instead
 * of adding a second one.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Linq;

namespace MigrationSupport.DataLib {
	/// <summary>
	/// Represents a generic collection of parameters associated with a <see cref="IDbCommand"/> and their respective mapping to <see cref="DataSet"/> columns
	/// </summary>
	/// <typeparam name="ParameterType">The <see cref="DbParameter"/> type, see also <see cref="DbCommand.CreateParameter"/></typeparam>
	public class ParameterCollection<ParameterType> : IList, IDataParameterCollection where ParameterType : DbParameter {
		/// <summary>
		/// The only field; all reads and writes go through this command's Parameters.
		/// </summary>
		private DbCommand _command;

		/// <summary>
		/// Internal, so only code in this assembly can build a wrapper around a command.
		/// </summary>
		internal ParameterCollection(DbCommand command) {
			_command = command;
		}

		public bool Contains(string parameterName) {
			return _command.Parameters.Contains(parameterName);
		}

		public int IndexOf(string parameterName) {
			return _command.Parameters.IndexOf(parameterName);
		}

		public void RemoveAt(string parameterName) {
			_command.Parameters.RemoveAt(parameterName);
		}

		public ParameterType this[string parameterName] {
			// The explicit cast throws InvalidCastException if the stored parameter is not a
			// ParameterType.
			get { return (ParameterType)_command.Parameters[parameterName]; }
			set { _command.Parameters[parameterName] = value; }
		}

		object IDataParameterCollection.this[string parameterName] {
			get { return _command.Parameters[parameterName]; }
			set { _command.Parameters[parameterName] = (DbParameter)value; }
		}

		/// <summary>
		/// Adds the specified parameter to the collection [or updates the existing parameter with the same name (if found)]
		/// </summary>
		/// <param name="value">The parameter to be added</param>
		/// <returns>The zero-based index of the new paramter in the collection</returns>
		public int Add(ParameterType value) {
			// assure SQL Server parameter prefix
			if (!value.ParameterName.StartsWith("@"))
				value.ParameterName = "@" + value.ParameterName;

			// create/update parameter
			if (!_command.Parameters.Contains(value.ParameterName))
				return _command.Parameters.Add(value);
			else {
				// update existing
				_command.Parameters[value.ParameterName].Value = value.Value;
				// Only Value and Direction are copied onto the stored parameter; the passed object
				// itself is not kept. For example, adding 'Id' when '@Id' exists renames the
				// caller's object to '@Id', overwrites those two fields of the stored '@Id' and
				// returns its index.
				_command.Parameters[value.ParameterName].Direction = value.Direction;
				return _command.Parameters.IndexOf(value.ParameterName);
			}
		}

		public void Clear() {
			_command.Parameters.Clear();
		}

		public bool Contains(ParameterType value) {
			return _command.Parameters.Contains(value);
		}

		public int IndexOf(ParameterType value) {
			return _command.Parameters.IndexOf(value);
		}

		public void Insert(int index, ParameterType value) {
			_command.Parameters.Insert(index, value);
		}

		public bool IsFixedSize {
			get { return false; }
		}

		public bool IsReadOnly {
			get { return false; }
		}

		/// <summary>
		/// Private, so outside code can remove by object only through IList.Remove.
		/// </summary>
		private void Remove(ParameterType value) {
			_command.Parameters.Remove(value);
		}

		public void RemoveAt(int index) {
			_command.Parameters.RemoveAt(index);
		}

		public ParameterType this[int index] {
			get { return (ParameterType)_command.Parameters[index]; }
			set { _command.Parameters[index] = value; }
		}

		public void CopyTo(Array array, int index) {
			_command.Parameters.CopyTo((System.Array)array, index);
		}

		public int Count {
			get { return _command.Parameters.Count; }
		}

		public bool IsSynchronized {
			get { return false; }
		}

		public object SyncRoot {
			get { return null; }
		}

		public IEnumerator GetEnumerator() {
			// Yields the command's parameters in their stored order.
			return _command.Parameters.AsQueryable().GetEnumerator();
		}

		/// <summary>
		/// Does nothing here; a subclass may override it.
		/// </summary>
		public virtual void Refresh() { }

		/// <summary>
		/// Passes the object straight through, without the '@' prefix or the update-if-present step
		/// of the typed Add.
		/// </summary>
		int IList.Add(object value) {
			return _command.Parameters.Add(value);
		}

		void IList.Clear() {
			_command.Parameters.Clear();
		}

		bool IList.Contains(object value) {
			return _command.Parameters.Contains(value);
		}

		int IList.IndexOf(object value) {
			return _command.Parameters.IndexOf(value);
		}

		void IList.Insert(int index, object value) {
			_command.Parameters.Insert(index, value);
		}

		void IList.Remove(object value) {
			_command.Parameters.Remove(value);
		}

		void IList.RemoveAt(int index) {
			_command.Parameters.RemoveAt(index);
		}

		object IList.this[int index] {
			get { return _command.Parameters[index]; }
			set { _command.Parameters[index] = (DbParameter)value; }
		}
	}
}
