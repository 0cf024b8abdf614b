/*
 * Turns metadata tokens from a method body into reflection objects by asking the method's module.
 * Every lookup that can refer to generic parameters receives the declaring type's and the method's
 * generic arguments, so such tokens resolve in the method's own generic context.
 */
using System;
using System.Reflection;

namespace MigrationSupport.ILInjection.Classes.Emit.Reader
{
    /// <summary>
    /// Resolves the metadata tokens of a method's IL in the method's own module and generic context.
    /// </summary>
    internal class ModuleTokenResolver : ITokenResolver
    {
        private readonly Module _module;
        private readonly Type[] _typeArguments;
        private readonly Type[] _methodArguments;

        public ModuleTokenResolver(MethodBase method)
        {
            _module = method.Module;
            // Null when there is no declaring type or it is not generic; the Module.Resolve
            // methods accept null as "no type arguments".
            _typeArguments = method.DeclaringType != null && method.DeclaringType.IsGenericType ? method.DeclaringType.GetGenericArguments() : null;
            // Null for non-generic methods, which gives them the same no-context treatment.
            _methodArguments = method.IsGenericMethod ? method.GetGenericArguments() : null;
        }

        public MethodBase AsMethod(int token)
        {
            // Method, field, type and member lookups all pass the same context, so a token naming
            // a generic parameter resolves to its argument.
            return _module.ResolveMethod(token, _typeArguments, _methodArguments);
        }

        public FieldInfo AsField(int token)
        {
            return _module.ResolveField(token, _typeArguments, _methodArguments);
        }

        public Type AsType(int token)
        {
            return _module.ResolveType(token, _typeArguments, _methodArguments);
        }

        public string AsString(int token)
        {
            // String tokens point into the user-string heap and need no generic context.
            return _module.ResolveString(token);
        }

        public MemberInfo AsMember(int token)
        {
            return _module.ResolveMember(token, _typeArguments, _methodArguments);
        }

        public byte[] AsSignature(int token)
        {
            // The signature is returned as raw bytes, without being parsed.
            return _module.ResolveSignature(token);
        }
    }
}
