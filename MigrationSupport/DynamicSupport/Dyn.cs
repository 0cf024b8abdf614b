using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq.Expressions;
using System.Linq;
using System.Reflection;
using Microsoft.CSharp.RuntimeBinder;

namespace System
{
    /// <summary>
    /// Dynamic class to allow late binding
    /// </summary>
    public class Dyn : DynamicObject
    {
        #region Constructor and static methods

        private object _obj = null;

        /// <summary>
        /// Create an instance using an inner object
        /// </summary>
        /// <param name="innerObject">the inner object from which to create the instance</param>
        public Dyn(object innerObject)
        {
            _obj = innerObject;
        }

        /// <summary>
        /// Returns a string representation of the inner object
        /// </summary>
        /// <returns>a string representation of the inner object</returns>
        public override string ToString()
        {
            string type = "null";
            if (_obj != null)
            {
                type = _obj.GetType().Name;
            }
            return "Dyn (" + type + ") - " + _obj.ToStr();
        }

        private static readonly Func<InvokeMemberBinder, IList<Type>> GetTypeArguments;

        /// <summary>
        /// Gets a dynamic value out of an object
        /// </summary>
        /// <param name="dyn">a method for getting a dynamic reference to an object</param>
        /// <returns>a dynamic object reference to the original object</returns>
        /// <param name="dynobj">the object to dynamically reference</param>
        public static dynamic Get(dynamic dynobj, Func<dynamic, dynamic> dyn)
        {
            return dyn(dynobj);
        }

        /// <summary>
        /// Creates an instance of this class that refers to the inner object
        /// </summary>
        /// <param name="inner">the inner object this :Dyn instance will refer to</param>
        /// <returns>an instance of the Dyn class referring to the provided object</returns>
        public static dynamic Get(object inner)
        {
            dynamic d = new Dyn(inner);
            return d;
        }

        #endregion

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return base.GetDynamicMemberNames();
        }

        public override DynamicMetaObject GetMetaObject(System.Linq.Expressions.Expression parameter)
        {
            return base.GetMetaObject(parameter);
        }

        public override bool TryBinaryOperation(BinaryOperationBinder binder, object arg, out object result)
        {
            dynamic left = _obj;
            // Unwrap a Dyn right operand so the operator applies to the inner values; the result
            // is wrapped again. Example: Dyn(2) + 3 gives a Dyn holding 5, and Dyn(2) < 3 a Dyn
            // holding true.
            dynamic right = arg is Dyn ? ((Dyn)arg)._obj : arg;
            switch (binder.Operation)
            {
                case ExpressionType.Add: result = left + right; break;
                case ExpressionType.Subtract: result = left - right; break;
                case ExpressionType.Multiply: result = left * right; break;
                case ExpressionType.Divide: result = left / right; break;
                case ExpressionType.Modulo: result = left % right; break;
                case ExpressionType.Equal: result = left == right; break;
                case ExpressionType.NotEqual: result = left != right; break;
                case ExpressionType.LessThan: result = left < right; break;
                case ExpressionType.LessThanOrEqual: result = left <= right; break;
                case ExpressionType.GreaterThan: result = left > right; break;
                case ExpressionType.GreaterThanOrEqual: result = left >= right; break;
                case ExpressionType.And: result = left & right; break;
                case ExpressionType.Or: result = left | right; break;
                case ExpressionType.ExclusiveOr: result = left ^ right; break;
                // Other operators go to DynamicObject, which returns false, so the binder throws
                // RuntimeBinderException.
                default: return base.TryBinaryOperation(binder, arg, out result);
            }
            result = Inject(result);
            return true;
        }

        public override bool TryConvert(ConvertBinder binder, out object result)
        {
            // The DynamicObject conversion returns false, so casts go through Convert.ChangeType:
            // (int) on a Dyn holding "42" gives 42, and an inconvertible value throws
            // InvalidCastException.
            var val = base.TryConvert(binder, out result);
            if (!val)
            {
                result = Convert.ChangeType(_obj, binder.ReturnType);
                return true;
            }
            return val;
        }

        public override bool TryCreateInstance(CreateInstanceBinder binder, object[] args, out object result)
        {
            var b = base.TryCreateInstance(binder, args, out result);
            result = Inject(result);
            return b;
        }

        public override bool TryDeleteIndex(DeleteIndexBinder binder, object[] indexes)
        {
            return base.TryDeleteIndex(binder, indexes);
        }

        public override bool TryDeleteMember(DeleteMemberBinder binder)
        {
            return base.TryDeleteMember(binder);
        }

        public override bool TryGetIndex(GetIndexBinder binder, object[] indexes, out object result)
        {
            var val = base.TryGetIndex(binder, indexes, out result);
            result = Inject(result);
            return val;
        }

        #region TryGetMember

        /// <summary>
        /// Gets a member associated with the inner object
        /// </summary>
        /// <remarks>Even though the conventional style would dictate a capital first letter of a property
        ///          this method will attempt to look past that issue by trying to find a case insensitive match</remarks>
        /// <param name="binder">provided by the Dynamic Language Runtime (DLR)</param>
        /// <param name="result">provided by the Dynamic Language Runtime (DLR)</param>
        /// <returns>a DynObj - typically referring to a value type</returns>
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            // After the base fails, a case-insensitive search is accepted only when exactly one
            // member matches; overloads or names differing only in case give several matches and
            // the lookup fails.
            var val = base.TryGetMember(binder, out result);
            if (!val && _obj != null)
            {
                // this searches the type info for a case insensitive name and if found, 
                // just returns that value
                var matches = _obj.GetType().GetMembers().Where(m => m.Name.ToLower() == binder.Name.ToLower()).ToList();
                if (matches.Count == 1)
                {
                    var mem = matches.First();
                    // Methods are invoked without arguments, so only parameterless ones succeed.
                    return GetMemberValue(mem, out result);
                }
            }
            result = Inject(result);
            return val;
        }
        #endregion

        public override bool TryInvoke(InvokeBinder binder, object[] args, out object result)
        {
            var val = base.TryInvoke(binder, args, out result);
            result = Inject(result);
            return val;
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            // Explicit generic arguments of the call site, as in d.M<int>(), empty when none; base
            // member binding is not tried.
            var typeArguments = Enumerable.ToArray(GetTypeArguments(binder));

            var flag = TryRunMethod(binder.Name, args, out result, typeArguments);
            return flag;

        }

        private object Inject(object obj)
        {
            // Every result is rewrapped, including null, so chained operations keep going through
            // Dyn.
            return Get(obj);
        }

        public override bool TrySetIndex(SetIndexBinder binder, object[] indexes, object value)
        {
            return base.TrySetIndex(binder, indexes, value);
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            // Unlike reads, writes take the first case-insensitive property or field match instead
            // of requiring a unique one. Dyn values are unwrapped first; SetValue exceptions for a
            // wrong type propagate.
            var mem = _obj == null ? null : _obj.GetType().GetMembers().FirstOrDefault(m => m.Name.ToLower() == binder.Name.ToLower() && (m is PropertyInfo || m is FieldInfo));
            if (value is Dyn) value = ((Dyn)value)._obj;
            if (mem is PropertyInfo) ((PropertyInfo)mem).SetValue(_obj, value, null);
            else if (mem is FieldInfo) ((FieldInfo)mem).SetValue(_obj, value);
            else return base.TrySetMember(binder, value);
            return true;
        }

        public override bool TryUnaryOperation(UnaryOperationBinder binder, out object result)
        {
            return base.TryUnaryOperation(binder, out result);
        }

        #region Helper methods

        /// <summary>
        /// Builds a cached delegate of type Func&lt;InvokeMemberBinder, IList&lt;Type&gt;> which gets the value of the TypeArguments property of the binder
        /// </summary>
        static Dyn()
        {
            //Try to cache this delegate.
            var csharpInvokeMemberType = typeof(RuntimeBinderException).Assembly.GetTypes().Where(x => x.FullName == "Microsoft.CSharp.RuntimeBinder.CSharpInvokeMemberBinder").Single();
            // The C# binder keeps explicit generic arguments in a non-public TypeArguments
            // property of the internal CSharpInvokeMemberBinder. The emitted method casts the
            // binder and calls that getter, skipping visibility checks to reach it. If Single
            // finds no such type, every use of Dyn throws TypeInitializationException.
            var DynamicMethod = new System.Reflection.Emit.DynamicMethod("@", typeof(IList<Type>), new[] { typeof(InvokeMemberBinder) }, true);
            var ilgen = DynamicMethod.GetILGenerator();
            ilgen.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
            // A binder from another language fails this cast with InvalidCastException in
            // TryInvokeMember.
            ilgen.Emit(System.Reflection.Emit.OpCodes.Castclass, csharpInvokeMemberType);
            ilgen.Emit(System.Reflection.Emit.OpCodes.Call, csharpInvokeMemberType.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).First(p => p.Name.EndsWith("TypeArguments")).GetGetMethod(true));
            ilgen.Emit(System.Reflection.Emit.OpCodes.Ret);

            GetTypeArguments = (Func<InvokeMemberBinder, IList<Type>>)DynamicMethod.CreateDelegate(typeof(Func<InvokeMemberBinder, IList<Type>>));
        }

        private static IEnumerable<MethodInfo> GetExtensionMethods(Assembly assembly, params Type[] extendedTypes)
        {
            // Static classes compile as sealed, so this scans sealed, non-generic, top-level types
            // of the given assembly only. The first parameter must equal one of extendedTypes
            // exactly; extensions on a base class or interface of the object are not found.
            var query = from type in assembly.GetTypes()
                        where type.IsSealed && !type.IsGenericType && !type.IsNested
                        from method in type.GetMethods(BindingFlags.Static
                            | BindingFlags.Public | BindingFlags.NonPublic)
                        where method.IsDefined(typeof(System.Runtime.CompilerServices.ExtensionAttribute), false)
                        where extendedTypes.Contains(method.GetParameters()[0].ParameterType)
                        select method;
            return query;
        }

        private static IEnumerable<MethodInfo> GetExtensionMethods(Assembly assembly, Type[] extendedTypes, string Name)
        {
            return GetExtensionMethods(assembly, extendedTypes).Where(m => m.Name.ToLower() == Name.ToLower());
        }

        private static IEnumerable<MethodInfo> GetExtensionMethods(Assembly assembly, Type[] extendedTypes, string Name, int argCount)
        {
            // argCount includes the extended 'this' parameter.
            return GetExtensionMethods(assembly, extendedTypes, Name).Where(m => m.GetParameters().Length == argCount);
        }

        private bool TryRunMethod(string MethodName, object[] args, out object result, params Type[] types)
        {
            var t = _obj.GetType();
            result = null;
            // An instance method is used only when exactly one candidate remains; otherwise
            // extension methods are tried.
            var methodsOnObj = t.GetMethods().OrParamArray(MethodName, args.Length).ToList();
            if (methodsOnObj.Count == 1)
            {
                var method = methodsOnObj.First();
                return RunMethod(method, types, args, _obj, out result);
            }
            else
            {
                // includes the '_obj' in the arg count
                var len = args.Length + 1;
                var execAssembly = Assembly.GetExecutingAssembly();
                // Example: d.Foo(1, 2) looks for a static Foo whose first parameter is object or
                // the exact runtime type, with three parameters in all. No match or several
                // matches returns false and the binder throws.
                methodsOnObj = GetExtensionMethods(execAssembly, new Type[] { typeof(object), _obj.GetType() }, MethodName, len).ToList();
                if (methodsOnObj.Count == 1)
                {
                    var eargs = new List<object>();
                    eargs.Add(_obj);
                    eargs.AddRange(args);
                    var eargsarr = eargs.ToArray();
                    // the _obj is null here because it is now part of the args array eargsarr
                    return RunMethod(methodsOnObj.First(), types, eargsarr, null, out result);
                }
                else
                {
                    return false;
                }
            }
        }

        public bool RunMethod(MethodInfo m, Type[] genericTypes, object[] eargs, object target, out object result)
        {
            try
            {
                // if this is a generic and we have generic types to work with
                if (m.ContainsGenericParameters)
                {
                    // MakeGenericMethod throws when the call site's type arguments do not fit; the
                    // general catch turns that into false.
                    var gm = m.MakeGenericMethod(genericTypes);
                    result = gm.Invoke(target, eargs);

                    // casting a type should return the specifed type
                    if (gm.Name != "Cast") result = Inject(result);
                    return true;
                }
                // supporting params arrays but with lots of overhead
                if (eargs.Length < m.GetParameters().Length)
                {
                    var lastParm = m.GetParameters().Last();
                    if (lastParm.GetCustomAttributes(typeof(ParamArrayAttribute), true).Length > 0)
                    {
                        var _args = new List<object>(eargs);
                        _args.Add(Array.CreateInstance(lastParm.ParameterType.GetElementType(), 0));
                        eargs = _args.ToArray();
                    }
                }
                result = m.Invoke(target, eargs);
                result = Inject(result);
                return true;
            }
            catch (TargetInvocationException ex)
            {
                // Rethrow the invoked method's own exception with its original stack instead of
                // the reflection wrapper.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();    // the method's own error
                throw;
            }
            catch
            {
                // Any other failure, such as a wrong argument count or type, reports no match.
                result = null;
                return false;
            }
        }

        private bool GetMemberValue(MemberInfo mem, out object result)
        {
            result = null;
            // ret stays false for members that are not properties, methods or fields, such as
            // events or nested types.
            var ret = false;
            try
            {
                if (mem is PropertyInfo)
                {
                    var p = mem as PropertyInfo;
                    result = p.GetValue(_obj, null);
                    ret = true;
                }
                else if (mem is MethodInfo)
                {
                    var m = mem as MethodInfo;
                    result = m.Invoke(_obj, null);
                    ret = true;
                }
                else if (mem is FieldInfo)
                {
                    var f = mem as FieldInfo;
                    result = f.GetValue(_obj);
                    ret = true;
                }
            }
            catch (TargetInvocationException ex)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();    // the member's own error
            }
            catch
            {
            }
            if (ret) result = Inject(result);
            return ret;
        }


        #endregion
    }
}
