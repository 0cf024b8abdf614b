using System;
using System.Reflection.Emit;
using System.Reflection;
using MigrationSupport.Utilities;
using MigrationSupport.Utilities.ILInjection;
using System.Diagnostics;

namespace MigrationSupport.ILInjection.Classes.Emit
{
	[DebuggerDisplay("{ToString()}")]
	public class ILInstruction
	{
		OpCode code;
		Object operand;
		byte[] operandData;

		Int32 offset;

		public ILInstruction() { IsILCode = true; }

		/// <summary>
		/// Copies the fields but not IsILCode. OperandData is an array, so both instructions share
		/// the same array rather than holding separate copies.
		/// </summary>
		internal void Copy(ILInstruction fromIL)
		{
			code = fromIL.code;
			operand = fromIL.operand;
			operandData = fromIL.operandData;
			offset = fromIL.offset;
		}

		public static bool DetailedDebugInfo { get; set;}
		
		/// <summary>
		/// One shared instance is returned by Empty on every call, so any change made to it is seen
		/// by all callers.
		/// </summary>
		static ILInstruction _empty;

		static ILInstruction()
		{
			_empty = new ILInstruction();
		}


		public bool IsILCode { get; internal set; }

		/// <summary>
		/// The OpCode for this instructoin.
		/// </summary>
		public OpCode OpCode
		{
			get { return code; }
			set { code = value; }
		}

		/// <summary>
		/// A literal, class, field or method operand that was parsed out.
		/// </summary>
		public Object Operand
		{
			get { return operand; }
			set { operand = value; }
		}

		/// <summary>
		/// If the operand contains a complex structure (METHOD) the original structure
		/// is written into this field. We may need to parse this structure here ourselves?
		/// </summary>
		public byte[] OperandData
		{
			get { return operandData; }
			set { operandData = value; }
		}
		
		/// <summary>
		/// Offset into the original assembled block of IL codigo.
		/// </summary>
		public Int32 Offset
		{
			get { return offset; }
			set { offset = value; }
		}

		/// <summary>
		/// Returns this instruction as a fully decoded IL string as it would
		/// appear in a DISASM file.
		/// 
		/// I didn't bother fixing the class names etc. here, but they need to
		/// be fully qualified type names.
		/// </summary>
		/// <param name="includeOffset">Should we include the IL instruction offset?</param>
		/// <returns>A string representation of the instruction in textual IL notation.</returns>
		public string GetCode(bool includeOffset = true)
		{
			var outstr = "";

			if (includeOffset)
			{
				// Offsets print as four hex digits followed by the decimal value. For example,
				// offset 26 becomes "IL_001A (0026): ".
				outstr += "IL_" + GetExpandedOffset(offset) + ": ";
			}
			
			outstr += code;

			if (operand != null)
			{
				switch (code.OperandType)
				{
					case OperandType.InlineField:
						FieldInfo fld = (FieldInfo)operand;
						
						string fldType;

						fldType = Globals.ProcessSpecialTypes(fld.FieldType.ToString());

						outstr += " " + fldType   + " " + 
									Globals.ProcessSpecialTypes(fld.ReflectedType.ToString()) + "::" + fld.Name;
						break;
					case OperandType.InlineMethod:
						// Constructors always print as returning void with an empty parameter
						// list. Methods also print "()" whatever their parameters are.
						if (operand is ConstructorInfo)
						{
							var cnstr = (ConstructorInfo)operand;

							outstr += " ";
							
							if (!cnstr.IsStatic)
								outstr += "instance ";

							outstr += "void " +
								Globals.ProcessSpecialTypes(cnstr.ReflectedType.ToString()) + "::" + 
									cnstr.Name + "()";
							
						}
						else
						{
						    MethodInfo meth = (MethodInfo) operand;

						    outstr += " ";

						    if (!meth.IsStatic)
						        outstr += "instance ";

						    outstr += Globals.ProcessSpecialTypes(meth.ReturnType.ToString()) + " " +
						              Globals.ProcessSpecialTypes(meth.ReflectedType.ToString()) + "::" +
						              meth.Name + "()";
						}
						break;
					case OperandType.InlineBrTarget:
					case OperandType.ShortInlineBrTarget:
						// Unboxing with (Int32) needs the operand boxed as an int. ILReader stores
						// branch targets as int.
						outstr += " " + GetExpandedOffset((Int32)operand);
						break;
					case OperandType.InlineType:
						outstr += " " + Globals.ProcessSpecialTypes(operand.ToString());
						break;
					case OperandType.InlineString:
						// Only a string that is exactly CRLF is escaped. Any other string is
						// written between quotes as it stands.
						if (operand.ToString() == "\r\n")
							outstr += " \"\\r\\n\"";
						else
							outstr += " \"" + operand.ToString() + "\"";

						break;
					case OperandType.ShortInlineVar:
						outstr += " " + operand.ToString();
						break;

					case OperandType.InlineI:
					case OperandType.InlineI8:
					case OperandType.InlineR:
					case OperandType.ShortInlineI:
					case OperandType.ShortInlineR:
						outstr += " " + operand.ToString();
						break;
					case OperandType.InlineTok:
						//--InlineTok is invalid operand to IL instruction constructor
						if (operand is Type)
							outstr += " " + ((Type)operand).FullName;
						else
							outstr += "not supported";
						break;
					default:
						outstr += "not supported";
						break;
				}
			}

			// DetailedDebugInfo is static, so it applies to every instruction, not just this one.
			if (ILInstruction.DetailedDebugInfo)
			{
				outstr += " -         " + code.OpCodeType.ToString() +
							" " + code.OperandType.ToString() + 
							" " + code.FlowControl.ToString();
			}

			// The eight-space indent applies in both modes. Line strips it off again.
			outstr = "        " + outstr;

			return outstr;
		}

		/// <summary>
		/// Formats an offset into a string with 4 characters - pads with zeros.
		/// The IL instructions use a 4 byte offset. Plus we display the decimal in ()
		/// </summary>
		/// <param name="offset"></param>
		/// <returns></returns>
		private string GetExpandedOffset(Int64 offset)
		{
			// Hex is not truncated, so offsets above 0xFFFF print more than four digits. For
			// example, 300 becomes "012C (0300)".
			string outstr = offset.ToString("X");

			int j = 0;
			for (; outstr.Length < 4; j++)
			{
				outstr = "0" + outstr;
			}
			return outstr + string.Format(" ({0:0000})", offset);
		}

		public override string ToString()
		{
			return GetCode();
		}

		public string Line
		{
			get
			{
				return GetCode(false).Trim();
			}
		}

		public static ILInstruction Empty
		{
			get { return _empty; }
		}

	}
}
