/*
 * Declares read-only contracts for provider errors, an error collection read by index and grown
 * only through Add, and a parameter's name, provider type, value and nullability.
 */
namespace MigrationSupport.DataLib
{
    public interface IError
    {
        string Description { get; }
        int HelpContext { get; }
        string HelpFile { get; }
        int NativeError { get; }
        int Number { get; }
        string Source { get; }
        string SQLState { get; }
    }

    public interface IErrors
    {
        IError this[int index] { get; }
        void Add(IError item);
    }

    public interface IParameterInfo
    {
        string ParameterName { get; }
        int ProviderType { get; }
        object Value { get; }
        bool AllowDbNull { get; }
    }
}
