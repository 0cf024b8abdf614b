/*
 * Maps a SqlDbType to the CLR type used for its values, for example Money to Decimal, Timestamp to
 * a byte array and Real to Single.
 */
using System.Data;
using System;

namespace MigrationSupport.ADO {
  public static class SqlDbTypeExtensions {

    /// <summary>
    /// Matches sqldbtype with database and application data types class.
    /// </summary>
    /// <param name="dbType">System.Data.SqlDbType</param>
    /// <returns>CLR Type</returns>
    public static Type ToSystemType(this SqlDbType dbType) {
      // Several SQL types share a CLR type through grouped case labels: every character and text
      // type gives String, and every binary type gives a byte array.
      switch (dbType) {
        case SqlDbType.BigInt:
          return typeof(System.Int64);
        case SqlDbType.Image:
        case SqlDbType.Binary:
        case SqlDbType.Timestamp:
        case SqlDbType.VarBinary:
          return typeof(System.Byte[]);
        case SqlDbType.Bit:
          return typeof(System.Boolean);
        case SqlDbType.Char:
        case SqlDbType.NChar:
        case SqlDbType.VarChar:
        case SqlDbType.NVarChar:
        case SqlDbType.Text:
        case SqlDbType.NText:
          return typeof(System.String);
        case SqlDbType.SmallDateTime:
        case SqlDbType.DateTime:
          return typeof(System.DateTime);
        case SqlDbType.Decimal:
        case SqlDbType.Money:
        case SqlDbType.SmallMoney:
          return typeof(System.Decimal);
        case SqlDbType.Float:
          return typeof(System.Double);
        case SqlDbType.Int:
          return typeof(System.Int32);
        case SqlDbType.Real:
          return typeof(System.Single);
        case SqlDbType.UniqueIdentifier:
          return typeof(System.Guid);
        case SqlDbType.SmallInt:
          return typeof(System.Int16);
        case SqlDbType.TinyInt:
          return typeof(System.Byte);
        case SqlDbType.Variant:
          return typeof(System.Object);
      }
      // Any type not listed, such as Xml, Date or DateTimeOffset, falls back to Object, the same
      // result as Variant.
      return typeof(System.Object);
    }
  }
}
