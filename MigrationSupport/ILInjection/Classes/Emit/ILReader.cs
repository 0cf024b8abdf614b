/*
 * Decodes a method body's IL bytes into a list of instructions with their operands resolved. The
 * constructor loads the shared opcode tables, takes the body's bytes, creates a resolver bound to
 * the method's module and generic context, and reads everything at once. Read and ReadOperand
 * share one cursor: Read takes the offset and opcode, and ReadOperand consumes the operand bytes.
 * Branch and switch operands are turned from relative deltas into absolute offsets, measured from
 * the end of the instruction. Metadata tokens become reflection objects or strings through the
 * resolver.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using MigrationSupport.ILInjection.Classes.Emit.Reader;

namespace MigrationSupport.ILInjection.Classes.Emit
{
    /// <summary>
    /// Reads the IL of a method into instructions with resolved operands; branch and switch
    /// operands are absolute offsets.
    /// </summary>
    internal class ILReader
    {
        private readonly byte[] _il;
        private readonly ITokenResolver _resolver;
        /// <summary>
        /// Cursor into _il; each read helper advances it past the bytes it consumes.
        /// </summary>
        private int _position;

        public ILReader(MethodInfo method, bool detailedDebugInfo)
        {
            // The opcode tables must exist before Read indexes them.
            Globals.LoadOpCodes();
            // This is a static setting, so it applies to instructions from every reader, not only
            // this one.
            ILInstruction.DetailedDebugInfo = detailedDebugInfo;
            _il = method.GetMethodBody().GetILAsByteArray();
            _resolver = new ModuleTokenResolver(method);
            // The whole body is decoded during construction, so a malformed body or an
            // unresolvable token throws from the constructor.
            Instructions = Read();
        }

        public IList<ILInstruction> Instructions { get; private set; }

        private List<ILInstruction> Read()
        {
            var instructions = new List<ILInstruction>();
            while (_position < _il.Length)
            {
                // The offset is taken before the opcode bytes, which is the address that branch
                // operands point to.
                int offset = _position;
                byte value = _il[_position++];
                // 0xFE is the two-byte prefix, so the following byte indexes the multi-byte table;
                // for example bytes FE 01 decode to ceq.
                OpCode code = value == 0xfe ? Globals.MultiByteOpCodes[_il[_position++]] : Globals.SingleByteOpCodes[value];
                // Switch needs a SwitchInstruction so that ReadOperand can fill its Cases list.
                var instruction = code.OperandType == OperandType.InlineSwitch ? new SwitchInstruction() : new ILInstruction();
                instruction.OpCode = code;
                instruction.Offset = offset;
                // ReadOperand runs after the opcode bytes are consumed, so _position already
                // points at the operand.
                instruction.Operand = ReadOperand(code, instruction);
                instructions.Add(instruction);
            }
            return instructions;
        }

        private object ReadOperand(OpCode code, ILInstruction instruction)
        {
            switch (code.OperandType)
            {
                case OperandType.InlineNone:
                    return null;
                case OperandType.ShortInlineBrTarget:
                    {
                        // The short branch delta is a signed byte, so jumps can go backwards.
                        sbyte delta = (sbyte)_il[_position++];
                        // The target is relative to the end of the instruction. Example: br.s at
                        // offset 10 with delta 5 leaves _position at 12 and targets 17, while
                        // delta 0xFE (-2) targets 10, itself.
                        return _position + delta;
                    }
                case OperandType.InlineBrTarget:
                    {
                        int delta = ReadInt32();
                        // Example: br at offset 0 has a 4-byte delta, so _position is 5 and delta
                        // 3 targets 8.
                        return _position + delta;
                    }
                case OperandType.ShortInlineI:
                    // ldc.i4.s carries a signed byte, so 0xFF loads -1; other short immediates
                    // stay unsigned bytes.
                    if (code == OpCodes.Ldc_I4_S) return (sbyte)_il[_position++];
                    return _il[_position++];
                case OperandType.ShortInlineVar:
                    // Short local or argument index, from 0 to 255.
                    return _il[_position++];
                case OperandType.InlineVar:
                    {
                        // The long local or argument index is read as a 16-bit value.
                        short index = BitConverter.ToInt16(_il, _position);
                        _position += 2;
                        return index;
                    }
                case OperandType.InlineI:
                    return ReadInt32();
                case OperandType.InlineI8:
                    {
                        long value = BitConverter.ToInt64(_il, _position);
                        _position += 8;
                        return value;
                    }
                case OperandType.ShortInlineR:
                    {
                        float value = BitConverter.ToSingle(_il, _position);
                        _position += 4;
                        return value;
                    }
                case OperandType.InlineR:
                    {
                        double value = BitConverter.ToDouble(_il, _position);
                        _position += 8;
                        return value;
                    }
                case OperandType.InlineString:
                    // String, field, method, type and member tokens are 4-byte values resolved
                    // through the module bound in the constructor.
                    return _resolver.AsString(ReadInt32());
                case OperandType.InlineField:
                    return _resolver.AsField(ReadInt32());
                case OperandType.InlineMethod:
                    return _resolver.AsMethod(ReadInt32());
                case OperandType.InlineType:
                    return _resolver.AsType(ReadInt32());
                case OperandType.InlineTok:
                    return _resolver.AsMember(ReadInt32());
                case OperandType.InlineSig:
                    // A standalone signature token is returned as the raw signature blob.
                    return _resolver.AsSignature(ReadInt32());
                case OperandType.InlineSwitch:
                    {
                        // The switch layout is a count followed by that many 4-byte deltas.
                        int count = ReadInt32();
                        var deltas = new int[count];
                        // All deltas are read first because each one is relative to the end of the
                        // whole switch instruction, which is known only afterwards.
                        for (int i = 0; i < count; i++) deltas[i] = ReadInt32();
                        var cases = ((SwitchInstruction)instruction).Cases;
                        // Example: a two-case switch at offset 0 takes 1+4+8 = 13 bytes, so deltas
                        // 0 and 5 target 13 and 18.
                        foreach (var delta in deltas) cases.Add(_position + delta);
                        // The operand is the same list object as the instruction's Cases.
                        return cases;
                    }
                default:
                    // Any operand layout not handled above stops decoding of the whole method.
                    throw new NotSupportedException("Operand type " + code.OperandType + " of " + code.Name);
            }
        }

        private int ReadInt32()
        {
            // Reads four bytes at the cursor and advances past them; used for tokens, immediates
            // and branch deltas.
            int value = BitConverter.ToInt32(_il, _position);
            _position += 4;
            return value;
        }
    }
}
