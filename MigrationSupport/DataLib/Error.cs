/*
 * Holds one provider-style error record that can be read but not changed, filled only through its
 * constructor. Connection.AddError creates these with defaults of 0 or an empty string for every
 * field except the description, and collects them in Errors.
 */
namespace MigrationSupport.DataLib
{
	public class Error : IError
	{
		public Error(string description, int helpContextId, string helpFile, int nativeError, int number, string source, string sqlState)
		{
			Description = description;
			HelpContext = helpContextId;
			HelpFile = helpFile;
			NativeError = nativeError;
			Number = number;
			Source = source;
			SQLState = sqlState;
		}

		public string Description { get; private set; }

		public int HelpContext { get; private set; }

		public string HelpFile { get; private set; }

		public int NativeError { get; private set; }
		public int Number { get; private set; }

		public string Source { get; private set; }

		public string SQLState { get; private set; }
	}
}
