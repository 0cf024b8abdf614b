/*
 * A List of Error that also serves as IErrors; its IErrors.Add casts the item to Error, so any
 * other IError implementation throws InvalidCastException.
 */
using System.Collections.Generic;

namespace MigrationSupport.DataLib
{
	public class Errors : List<Error>, IErrors
	{
		internal Errors()
			: base()
		{

		}

		IError IErrors.this[int index]
		{
			get
			{
				return this[index];
			}
		}

		void IErrors.Add(IError item)
		{
			this.Add((Error)item);
		}
	}
}
