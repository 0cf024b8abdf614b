/*
 * Declares the contracts for a record's fields. Each field has a CLR type, a name, an ordinal and
 * a settable value, and the generic form adds a provider type that must be an enum-like struct.
 * The field collection can be searched by ordinal, name, object or enum value, and TryGet is the
 * lookup form used when a column may be absent.
 */
using System;

namespace MigrationSupport.DataLib
{
    public interface IField
    {
        Type DataType { get; }
        string Name { get; }
        int Ordinal { get; }
        object Value { get; set; }
    }

    public interface IField<TDbTypeEnum> : IField where TDbTypeEnum : struct
    {
        TDbTypeEnum ProviderDbType { get; }
    }

    public interface IFields
    {
        int Count { get; }
        IField this[int ordinal] { get; }
        IField this[string columnName] { get; }
        IField this[object columnName] { get; }
        /// <summary>
        /// How an enum value selects a column is up to each implementer.
        /// </summary>
        IField this[Enum columnEnum] { get; }
        IField TryGet(string columnName);
        IField TryGet(int ordinal);
        IField TryGet(Enum columnEnum);
    }

    public interface IFields<TField> : IFields where TField : IField
    {
        /// <summary>
        /// Hides the base string indexer so typed collections return TField without a cast.
        /// </summary>
        new TField this[string columnName] { get; }
    }
}
