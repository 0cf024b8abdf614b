/*
 * Resolves integer metadata tokens into methods, fields, types, strings, general members or raw
 * signature bytes, with one method for each kind.
 */
using System;
using System.Reflection;

namespace MigrationSupport.ILInjection.Classes.Emit.Reader
{
    internal interface ITokenResolver
    {
        MethodBase AsMethod(int token);
        FieldInfo AsField(int token);
        Type AsType(int token);
        string AsString(int token);
        MemberInfo AsMember(int token);
        byte[] AsSignature(int token);
    }

}
