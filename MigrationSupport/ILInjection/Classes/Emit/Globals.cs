/*
 * Builds the lookup tables used to decode and re-emit IL. One table indexes opcodes by their
 * single byte and another by the second byte after the 0xFE prefix. A map gives the opcode to emit
 * for each branch opcode name. LoadOpCodes fills these under a lock and returns early once they
 * exist, so any reader can call it before decoding. ProcessSpecialTypes maps framework type names
 * to IL keyword names and passes every other name through unchanged.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace MigrationSupport.ILInjection.Classes.Emit
{
    /// <summary>
    /// Opcode tables used to read and re-emit IL.
    /// </summary>
    internal static class Globals
    {
        /// <summary>
        /// Serializes LoadOpCodes so that concurrent first readers do not build the tables twice.
        /// </summary>
        private static readonly object _lock = new object();

        internal static OpCode[] SingleByteOpCodes;
        internal static OpCode[] MultiByteOpCodes;

        /// <summary>
        /// The opcode to emit for each branch opcode, by name: the long form, since the
        /// injected code moves targets out of reach of the short forms.
        /// </summary>
        internal static Dictionary<string, OpCode> ProperOpcode;

        /// <summary>
        /// Keys are full framework type names; only these ten types are renamed.
        /// </summary>
        private static readonly Dictionary<string, string> _specialTypes = new Dictionary<string, string>
        {
            { "System.Boolean", "bool" },
            { "System.Byte", "uint8" },
            { "System.Char", "char" },
            { "System.Double", "float64" },
            { "System.Int16", "int16" },
            { "System.Int32", "int" },
            { "System.Int64", "int64" },
            { "System.Object", "object" },
            { "System.Single", "float32" },
            { "System.String", "string" }
        };

        internal static void LoadOpCodes()
        {
            lock (_lock)
            {
                // ProperOpcode serves as the "already loaded" flag, which is why it is assigned
                // after the two decoding tables.
                if (ProperOpcode != null) return;

                var single = new OpCode[0x100];
                var multi = new OpCode[0x100];
                var byName = new Dictionary<string, OpCode>();
                foreach (FieldInfo field in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    var code = (OpCode)field.GetValue(null);
                    // OpCode.Value is a short, and two-byte opcodes are negative; the cast to
                    // ushort restores the encoded form, for example ceq becomes 0xFE01.
                    var value = (ushort)code.Value;
                    if (value < 0x100) single[value] = code;
                    else if ((value & 0xff00) == 0xfe00) multi[value & 0xff] = code;
                    byName[code.Name] = code;
                }

                var proper = new Dictionary<string, OpCode>();
                foreach (var code in byName.Values)
                {
                    if (code.FlowControl != FlowControl.Branch && code.FlowControl != FlowControl.Cond_Branch) continue;
                    OpCode longForm;
                    // A short branch maps to the opcode whose name lacks ".s", for example "br.s"
                    // to "br" and "beq.s" to "beq"; long forms map to themselves.
                    if (code.Name.EndsWith(".s") && byName.TryGetValue(code.Name.Substring(0, code.Name.Length - 2), out longForm))
                        proper[code.Name] = longForm;
                    else
                        proper[code.Name] = code;
                }

                SingleByteOpCodes = single;
                MultiByteOpCodes = multi;
                ProperOpcode = proper;
            }
        }

        /// <summary>
        /// Writes a type name as IL disassembly does for the built-in types.
        /// </summary>
        internal static string ProcessSpecialTypes(string typeName)
        {
            string ilName;
            // Example: "System.Int32" becomes "int", while "System.Decimal" is returned as it is.
            return _specialTypes.TryGetValue(typeName, out ilName) ? ilName : typeName;
        }
    }
}
