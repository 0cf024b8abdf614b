using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using System.Reflection;
using MigrationSupport.Utilities;
using MigrationSupport.Utilities.ILInjection;

namespace MigrationSupport.ILInjection.Classes.Emit
{
	public class ILBuilder
	{
		private static AssemblyBuilder _dynamicAssembly = null;
		private static ModuleBuilder _dynamicModule = null;
		private static TypeBuilder _dynamicType = null;
		private static readonly String[] newArr = new string[] { "ldarg.0", "ldc.i4.", "newarr System.Object", "stloc.0" };

		private static void Reemit(ILInstruction instr, Dictionary<int, Label> labels,
										EmitState state)
		{
			// Switch is tested first because its operand is a list of case offsets, not a single
			// value.
			if (instr.OpCode.OperandType == OperandType.InlineSwitch)
				EmitSwitchStatement(instr, labels, state);

			else if (instr.Operand == null)
				EmitStandardOpcode(instr, state);

			else if ((instr.OpCode.FlowControl == FlowControl.Cond_Branch))
				EmitConditionalBranch(instr, labels, state);

			else if ((instr.OpCode.FlowControl == FlowControl.Branch))
				EmitBranch(instr, labels, state);

			else Emit(instr, state);
		}

		/// <summary>
		/// Gets the opcode to emit for a branch instruction
		/// from the opcode lookup table.
		/// </summary>
		private static OpCode GetProperBranch(ILInstruction instr)
		{
			// Keyed by opcode name, so Globals.LoadOpCodes must have run first. Every short branch
			// becomes its long form, because the injected blocks lengthen jump distances.
			return Globals.ProperOpcode[instr.OpCode.ToString()];
		}

		/// <summary>
		/// Emits a Branch call such as br_s which is an
		/// unconditional call.
		/// </summary>
		private static void EmitBranch(ILInstruction instr, Dictionary<int, Label> labels,
										EmitState state)
		{
			// Get Labels

			var brLabel = labels[int.Parse(instr.Operand.ToString())];

			// br_s has no fallthrough and so needs a Label to mark
			// the target
			state.Log(instr, "added BRA: " + instr.ToString());


			// The operand is the target's original offset, and SetupMethod defined one label for
			// every offset.
			state.Generator.Emit(GetProperBranch(instr), brLabel);
		}

		/// <summary>
		/// Emits conditional Branch instructions like brfalse, beq, bgt etc.
		/// </summary>
		private static void EmitConditionalBranch(ILInstruction instr, Dictionary<int, Label> labels,
											EmitState state)
		{
			var brLabel = labels[int.Parse(instr.Operand.ToString())];

			state.Log(instr, "added CBR: " + instr.ToString());

			state.Generator.Emit(GetProperBranch(instr), 
										brLabel);
		}

		/// <summary>
		/// Handles an ordinary instruction with no operand.
		/// </summary>
		private static void EmitStandardOpcode(ILInstruction instr, EmitState state)
		{
			state.Log(instr, "added OP: " + instr.ToString());
			state.Generator.Emit(instr.OpCode);
		}

		/// <summary>
		/// Emits a Case statement block for a switch case.
		/// </summary>
		private static void EmitSwitchStatement(ILInstruction instr, Dictionary<int, Label> labels,
											EmitState state)
		{
			var oSwitch = (instr as SwitchInstruction);
			state.Log(instr, "added SWT: " + instr.ToString());

			var labelList = new List<Label>();
			// Every case offset needs a label. An offset outside the method throws
			// KeyNotFoundException.
			oSwitch.Cases.ForEach(c=>labelList.Add(labels[c]));

			state.Generator.Emit(instr.OpCode, labelList.ToArray());
		}

		/// <summary>
		/// Generic instruction emitter capable of emitting most common base constants.
		/// This replaces all the separate operand code handlers.
		/// </summary>
		private static void Emit(ILInstruction instr, EmitState state)
		{
			var il = state.Generator;

			// Operand types are tested in this order. Any type not listed throws, and
			// MethodProcessing logs the error and rethrows it.
			var type = instr.Operand.GetType();

			// handle base operand types that we support
			if (typeof(byte).IsAssignableFrom(type))
				il.Emit(instr.OpCode, (byte)instr.Operand);
			else if (typeof(sbyte).IsAssignableFrom(type))
				il.Emit(instr.OpCode, (sbyte)instr.Operand);
			else if (typeof(Double).IsAssignableFrom(type))
				il.Emit(instr.OpCode, (Double)instr.Operand);
			else if (typeof(Single).IsAssignableFrom(type))
				il.Emit(instr.OpCode, (float)instr.Operand);
			else if (typeof(Int32).IsAssignableFrom(type))
				il.Emit(instr.OpCode, (int)instr.Operand);
			else if (typeof(Int16).IsAssignableFrom(type))
				il.Emit(instr.OpCode, (Int16)instr.Operand);
			else if (typeof(Int64).IsAssignableFrom(type))
				il.Emit(instr.OpCode, (Int64)instr.Operand);
			else if (typeof(String).IsAssignableFrom(type))
				il.Emit(instr.OpCode, (String)instr.Operand);
			else if (typeof(MethodInfo).IsAssignableFrom(type))
				il.Emit(instr.OpCode, (MethodInfo)instr.Operand);
			else if (typeof(System.Reflection.FieldInfo).IsAssignableFrom(type))
				il.Emit(instr.OpCode, (FieldInfo)instr.Operand);
			else if (typeof(ConstructorInfo).IsAssignableFrom(type))
				il.Emit(instr.OpCode, (ConstructorInfo)instr.Operand);
			else if (typeof(Type).IsAssignableFrom(type))
				il.Emit(instr.OpCode, (Type)instr.Operand);
			else
			{
				state.Log(instr, "Opcode not recognized");
				throw new Exception("Uknown opcode type " + type.FullName);
			}

			state.Log(instr, "added OPTYPE: " + instr.ToString());
		}

		public static void HandleException(Exception ex)
		{
			// This is the overload the injected catch calls. It uses the current
			// Utils.ErrorHandlingOptions, not the options the method was emitted with.
			HandleException(ex, Utils.ErrorHandlingOptions);
		}

		public static void HandleException(Exception ex, Int32 group)
		{
			// Data.Add throws if "group" is already present, so an exception can pass through this
			// overload only once.
			ex.Data.Add("group", group);
			HandleException(ex,  Utils.ErrorHandlingOptions);
		}

		public static void HandleException(Exception ex, 
			Options ErrorHandlingOptions)
		{
			// Err is set first, so it records this error even when it is rethrown below.
			GlobalException.Initialize(ex);

			if (ErrorHandlingOptions.ResumeNext == ResumeNextLevel.None)
			{
				// With ResumeNext None, the error propagates out of the injected catch to the
				// caller.
				throw ex;
			}

			if (ErrorHandlingOptions.LogExceptions)
			{
				ErrorHandlingOptions.Exceptions.Add(ex);
			}

			if (ErrorHandlingOptions.ExceptionAction != null)
			{
				try
				{
					ErrorHandlingOptions.ExceptionAction(ex);
				}
				catch (Exception)
				{
					// An exception from ExceptionAction is swallowed. Either way, the rewritten
					// method goes on after the failing statement.
					return;
				}
			}
		}

		internal static Action ILInjectResumeNext(Action methodAction,
											Options ErrorHandlingOptions)
		{
			// The opcode tables must exist before any branch is re-emitted.
			Globals.LoadOpCodes();

			var injMethodAction = InjectDynamicMethod(methodAction, ErrorHandlingOptions);

			return injMethodAction;
		}
		static AssemblyName DynamicAssemblyName{
			get {return new AssemblyName("DynamicAssembly");}
		}

		static AssemblyBuilder DynamicAssembly
		{ 
			get {
				if (_dynamicAssembly == null) {
					InitDynamicAssembly(); 
				}
				return _dynamicAssembly;
			}
		}
		
		/// <summary>
		/// Each of these is created on first use: the type needs the module, and the module needs
		/// the assembly.
		/// </summary>
		static ModuleBuilder DynamicModule
		{ 
			get {
				if (_dynamicModule == null) {
					InitDynamicMethod(); 				
				}
				return _dynamicModule;
			}
		}

		static TypeBuilder DynamicType
		{ 
			get {
				if (_dynamicType == null) {
					InitDynamicType(); 				
				}
				return _dynamicType;
			}
		}

		static void InitDynamicType ()
		{
			_dynamicType = DynamicModule.DefineType("DynamicType");
		}

		static void InitDynamicAssembly ()
		{
			AssemblyBuilder assembly = 
			    AppDomain.CurrentDomain.DefineDynamicAssembly(
			                                DynamicAssemblyName,
			                                AssemblyBuilderAccess.RunAndSave);
			_dynamicAssembly = assembly;
		}

		static void InitDynamicMethod ()
		{
			ModuleBuilder module = 
			    DynamicAssembly.DefineDynamicModule(
			        DynamicAssemblyName.Name,
			        DynamicAssemblyName.Name + ".dll");
			_dynamicModule = module;
		}

		static void AsmTest () //not used - testing dynamic assembly
		{
			// For a single-module assembly, the module name is the same as
			// the assembly name.
			AssemblyName assemblyName = new AssemblyName();
			assemblyName.Name = "DynamicAssemblyExample";
			AssemblyBuilder assembly =
				AppDomain.CurrentDomain.DefineDynamicAssembly(
					assemblyName,
					AssemblyBuilderAccess.RunAndSave);
			ModuleBuilder module = assembly.DefineDynamicModule(
				assemblyName.Name,
				assemblyName.Name + ".dll");

			// Define a public class named "MyDynamicType" in the assembly.
			TypeBuilder myType =
				module.DefineType("MyDynamicType", TypeAttributes.Public);

			// Define a private int field named "m_number" in the type.
			FieldBuilder myField =
				myType.DefineField("m_number", typeof(int), FieldAttributes.Private);

			// Create the constructor.
			Type[] constructorArgs =
				{ typeof( int ) };
			ConstructorBuilder constructor =
				myType.DefineConstructor(
					MethodAttributes.Public,
					CallingConventions.Standard,
					constructorArgs);

			ILGenerator constructorIL = constructor.GetILGenerator();
			constructorIL.Emit(OpCodes.Ldarg_0);
			ConstructorInfo superConstructor =
				typeof(object).GetConstructor(
					BindingFlags.Public | BindingFlags.Instance,
					null, CallingConventions.Standard,
					Type.EmptyTypes, null);
			constructorIL.Emit(OpCodes.Call, superConstructor);
			constructorIL.Emit(OpCodes.Ldarg_0);
			constructorIL.Emit(OpCodes.Ldarg_1);
			constructorIL.Emit(OpCodes.Stfld, myField);
			constructorIL.Emit(OpCodes.Ret);

			// Create the constructor.
			ConstructorBuilder constructor0 =
				myType.DefineConstructor(
					MethodAttributes.Public,
					CallingConventions.Standard,
					Type.EmptyTypes);

			ILGenerator constructor0IL = constructor0.GetILGenerator();
			constructor0IL.Emit(OpCodes.Ldarg_0);
			// Set the default value for the field.
			constructor0IL.Emit(OpCodes.Ldc_I4_S, 42);
			constructor0IL.Emit(OpCodes.Call, constructor);
			constructor0IL.Emit(OpCodes.Ret);

			// Create a Get accessor for the property.
			PropertyBuilder numberPropBldr = myType.DefineProperty(
				"Number",
				PropertyAttributes.HasDefault,
				typeof(int),
				null);

			const MethodAttributes getSetAttr =
				MethodAttributes.Public | MethodAttributes.SpecialName |
				MethodAttributes.HideBySig;

			// Define the "get" accessor method for Number.
			MethodBuilder numberGetPropMthdBldr =
				myType.DefineMethod(
					"get_Number",
					getSetAttr,
					typeof(int),
					Type.EmptyTypes);

			ILGenerator numberGetIL = numberGetPropMthdBldr.GetILGenerator();
			// For an instance property, argument zero is the instance. Load the
			// instance, then load the private field and return, leaving the
			// field value on the stack.
			numberGetIL.Emit(OpCodes.Ldarg_0);
			numberGetIL.Emit(OpCodes.Ldfld, myField);
			numberGetIL.Emit(OpCodes.Ret);

			// Define the "set" accessor method for Number, which has no return
			// type and takes one argument of type int.
			MethodBuilder numberSetPropMthdBldr =
				myType.DefineMethod(
					"set_Number",
					getSetAttr,
					null,
					new Type[] { typeof(int) });

			ILGenerator numberSetIL = numberSetPropMthdBldr.GetILGenerator();
			// Load the instance and then the numeric argument, then store the
			// argument in the field.
			numberSetIL.Emit(OpCodes.Ldarg_0);
			numberSetIL.Emit(OpCodes.Ldarg_1);
			numberSetIL.Emit(OpCodes.Stfld, myField);
			numberSetIL.Emit(OpCodes.Ret);

			// Last, map the "get" and "set" accessor methods to the
			// PropertyBuilder. The property is now complete.
			numberPropBldr.SetGetMethod(numberGetPropMthdBldr);
			numberPropBldr.SetSetMethod(numberSetPropMthdBldr);

			// Define a method for the type. The method returns an integer and takes
			// an integer as an argument.
			MethodBuilder getNumberMethod = myType.DefineMethod(
				"MyMethod",
				MethodAttributes.Public,
				typeof(int),
				new Type[] { typeof(int) });

			// Emit the IL for the method.
			ILGenerator methodIL = getNumberMethod.GetILGenerator();
			methodIL.Emit(OpCodes.Ldarg_0);
			methodIL.Emit(OpCodes.Ldfld, myField);
			methodIL.Emit(OpCodes.Ldarg_1);
			methodIL.Emit(OpCodes.Mul);
			methodIL.Emit(OpCodes.Ret);

			// Finish the type.
			Type finished = myType.CreateType();

			// Because AssemblyBuilderAccess includes Save, you can now save the
			// assembly.
			assembly.Save(assemblyName.Name + ".dll");

			// Invoke the method.
			MethodInfo mi = finished.GetMethod("MyMethod");
			PropertyInfo pi = finished.GetProperty("Number");

			// Create an instance of MyDynamicType using the default constructor.
			object o1 = Activator.CreateInstance(finished);
			// Display the value of the property, then change it to 127 and display
			// it again. Use null to indicate that the property has no index.
			Console.WriteLine("o1.Number: {0}", pi.GetValue(o1, null));
			pi.SetValue(o1, 127, null);
			Console.WriteLine("o1.Number: {0}", pi.GetValue(o1, null));
			// Call MyMethod, passing 22, and display the return value, 22 times
			// 127. Arguments must be passed as an array, even when there is only
			// one.
			object[] arguments = { 22 };
			Console.WriteLine("o1.MyMethod(22): {0}",
				mi.Invoke(o1, arguments));

			// Create an instance of MyDynamicType using the constructor that
			// specifies m_Number. The constructor is identified by matching the
			// types in the argument array. In this case, the argument array is
			// created implicitly using casts, but you can create it explicitly.
			// The constructor sets the initial value of the property to 5280.
			object o2 = Activator.CreateInstance(finished,
				new object[] { 5280 });

			// Display the value of the property.
			Console.WriteLine("o2.Number: {0}", pi.GetValue(o2, null));
		}
		private static Action InjectMethod(Action srcAction, 
			Options ErrorHandlingOptions)
		{
			MethodInfo srcMethod = srcAction.Method;
			MethodBuilder outMethod=null;

			//--define a new global static method with the same signature
			string outName = srcMethod.Name + "_injected";

			ParameterInfo[] paramList = srcMethod.GetParameters();

			var types = GetArguments(srcAction, paramList);

			outMethod =  DynamicModule.DefineGlobalMethod(outName,
				MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Static,
				null,
				types.ToArray());

			//--emit IL code
			MethodProcessing(srcMethod, outMethod, ErrorHandlingOptions);

			//--create a delegate.... the method can then be called 
			//--like a function pointer

			Action outAction = null;
			outAction = MethodToAction(srcAction, outMethod);
			return outAction;
		}

		private static Action MethodToAction(Action srcAction, 
													MethodInfo outMethod)
		{
			Action outAction=null;
			
			// A static source gives an unbound delegate. Otherwise the delegate is bound to the
			// target, which GetArguments made parameter 0.
			if (srcAction.Target == null)
				outAction = (Action)Delegate.CreateDelegate(typeof(Action), outMethod);
			else
				outAction =  (Action)Delegate.CreateDelegate(typeof(Action), 
													srcAction.Target,
													outMethod);
			return outAction;
		}

		internal static Action InjectDynamicMethod(Action srcAction,
											Options ErrorHandlingOptions)
		{
			MethodInfo srcMethod = srcAction.Method;
			DynamicMethod outMethod=null;

			//--define a new dynamic method with the same signature
			var types = GetArguments(srcAction, srcMethod);
			
			// Parameters are the target's type, if any, followed by the source's own parameters.
			// The null return type matches Action. The last argument skips JIT visibility checks,
			// so the copied body can reach non-public members the source used.
			outMethod = new DynamicMethod(
									srcMethod.Name + "_injected",
									null,
									types.ToArray(),
									srcMethod.Module, true);

			//--emit IL code
			MethodProcessing(srcMethod, outMethod, ErrorHandlingOptions);

			//--create a delegate.... the method can then be called 
			//--like a function pointer
			var outAction = (Action)outMethod.CreateDelegate(typeof(Action),
																srcAction.Target);

			return outAction;
		}

		private static ILGenerator GetILGenerator(MethodInfo method)
		{
			if(method is DynamicMethod)
				return (method as DynamicMethod).GetILGenerator();
			
			if(method is MethodBuilder)
				return (method as MethodBuilder).GetILGenerator();

			// Any other kind of MethodInfo yields null.
			return null;
		}

		//---iterates through all IL instructions in the method
		//and oversees their remission.
		//Input- the original MethodInfo which is added to Dynamically
		//and the dynamic MethodInfo to which the new method is added to
		//Remember that, at this point, the method is not yet complete.
		//It becomes complete after the method has been completely
		//regenerated.
		private static void MethodProcessing(MethodInfo origMethod, 
			MethodInfo outMethod, 
			Options ErrorHandlingOptions)
		{
			MethodBody origBody = origMethod.GetMethodBody();

			var il = GetILGenerator(outMethod);

			var state = new EmitState
			{
				Generator = il,
				Options = ErrorHandlingOptions, 
				LogAction = ErrorHandlingOptions.LogAction,
				LogInstructionAction = ErrorHandlingOptions.LogInstructionAction,
				ExceptionAction = ErrorHandlingOptions.ExceptionAction
			};

			try
			{
				SetLocals(origBody, state);
				SetCode(origMethod, origBody, state);
			}
			catch (Exception ex)
			{
				state.Log("Error: " + ex.ToString());
				throw;      // no delegate is made over a method that was not emitted whole
			}
		}

		/// <summary>
		/// Tests two instruction sets to compare them.
		/// </summary>
		/// <remarks>
		/// Only compares instruction counts and each instruction's ToString()
		/// value.
		/// </remarks>
		private static bool ILMatch(IEnumerable<ILInstruction> first, IEnumerable<ILInstruction> second)
		{
			// Counts are compared first, so the walk below never reads past the end of second.
			if (first.Count() != second.Count())
				return false;

			var en = second.GetEnumerator();
			en.MoveNext();

			foreach (var fi in first)
			{
				var si = en.Current;

				if (fi.ToString() != si.ToString())
					return false;

				en.MoveNext();
			}

			return true;
		}

		private static bool IsTryInstr(MethodBody body, ILInstruction instruction)
		{
			return IsTryInstr(body, instruction.Offset);
		}

		private static bool IsTryInstr(MethodBody body, int offset)
		{
			return (!body.ExceptionHandlingClauses.Any(e => e.TryOffset == offset));
		}

		/// <summary>
		/// This method injects a jump to the end of a try block/method if a conditional
		/// jump is about to be made and we're within the method/try scope.
		/// 
		/// Stanard conditional jump code is usually prefaced with a 
		/// stloc.0
		/// ldloc.0
		/// brxxx instruction.
		/// </summary>
		/// <param name="state"></param>
		/// <param name="instructions"></param>
		/// <param name="labels"></param>
		/// <param name="index"></param>
		private static void InjectJmpIfNeeded(EmitState state, 
												IList<ILInstruction> instructions, 
												Dictionary<int, Label> labels,
												int index)
		{
			Int32 jmpIndex=0;

    		if (NeedJump(instructions, index, ref jmpIndex))
    		{
    			state.Log("call ExceptionAction");

    			state.Generator.Emit(OpCodes.Callvirt, state.ExceptionAction.Method);
    			state.Log("leave.s "+jmpIndex+" :injected");

    			state.Generator.Emit(OpCodes.Leave, labels[jmpIndex]);
    		}			
		}

		private static bool DoDeepInjection(Options options)
		{
			return (options.ResumeNext == ResumeNextLevel.ILParseTesting ||
			        options.ResumeNext == ResumeNextLevel.DeepTryCatch);
		}                                           

		private static bool InDynamic(EmitState state)
		{
			if (state.InDynamicBlock == false)
			{
			    // A dynamic call-site sequence is recognised by the text of its instructions. It
			    // starts at a load of a CallSite field and ends only at one of the two Invoke
			    // shapes below.
			    if (state.CurInstr.Line.StartsWith("ldsfld System.Runtime.CompilerServices.CallSite"))
			    {
			        state.InDynamicBlock = true;
			    }
			}

		    if (state.InDynamicBlock)
		    {
		        var op = state.CurInstr.Line;

		        if ((op.StartsWith("callvirt instance System.Void System.Action`2[System.Runtime.CompilerServices.CallSite,System.Object]::Invoke()")) ||
		            (op.StartsWith("callvirt instance int System.Func`3[System.Runtime.CompilerServices.CallSite,System.Object,System.Int32]::Invoke()")))
		        {
		            state.InDynamicBlock = false;
		        }
		    }

		    return state.InDynamicBlock;
		}

		/// <summary>
		/// This is the key method in this library. It iterates through the IL instructions
		/// from a given method, changes some of them (such as branching instructions
		/// when needed) and adds some new instructions.
		/// </summary>
		/// <param name="methodInfo">The original method.</param>
		/// <param name="body">The method body.</param>
		/// <param name="state">The emit state holding the generator used to regenerate the method.</param>
		private static void SetCode(MethodInfo methodInfo, MethodBody body, EmitState state)
		{
			state.try_enabled = true;

			//--get the list of IL instructions from the method
			var ilReader = new ILReader(methodInfo, false);
			// A List is needed because SetupMethod may append a ret.
			var instructions =  ilReader.Instructions.ToList(); 

			//--dictionary used to mark the position of the curent 
			//--instructions
			var Labels = new Dictionary<Int32, Label>();

			Int32 offset = 0;

			//--create labels for each instruction in advance
			//--this needs to be done to ensure that the avaliability
			//--of all the label's value when they are used.
			offset = SetupMethod(state, 
			                     instructions, 
			                     Labels, 
			                     offset);

			//--iterates through each instruction
			ILInstruction nextInstr = null;
			ILInstruction nextInstr2 = null;

			// Set only after SetupMethod, so statement analysis sees the appended ret.
			state.Instructions = instructions;

			// The last offset instructions are held back. With 10 instructions ending in ret, the
			// loop covers 0 to 8 and ret is emitted afterwards. With 10 ending in throw, a ret is
			// appended at index 10, the loop covers 0 to 9, and only the ret is held back.
			var count = instructions.Count-offset;

			for (int i = 0; i < count; i++)
			{
				var instr = instructions[i];

				// These look past count into the held-back instructions.
				nextInstr = (i<instructions.Count-1) ? instructions[i+1] : null;
				nextInstr2 = (i<instructions.Count-2) ? instructions[i+2] : null;

				state.CurInstrIndex = i;
				state.CurInstr = instr;
				state.NextInstr = nextInstr;
				state.NextInstr2 = nextInstr2;

				// InjectTry must run before EmitCode marks this instruction's label, so the label
				// sits on the try's first instruction.
				state.InjectTry();

			    EmitCode(body, Labels, instr, state, instructions);

				// InjectTry also skips dynamic blocks, so no injected try opens inside one.
				if (InDynamic(state))
				{
					//no nothing pass through to next EmitCode
				}
				else if (DoDeepInjection(state.Options) &&
				    	ShouldCatch(instructions, i))
				{
					// These three calls act only at the end StatementEnd chose. At any other index
					// they do nothing.
					state.InjectCatch(typeof(Exception));
					state.InjectExceptionCall();
					state.InjectEndTry();
				}
			}

			if (DoDeepInjection(state.Options))
			{
				// This closes a try whose end is the last index looped over when the in-loop close
				// was skipped, as at the end of a dynamic block.
				state.InjectCatch(typeof(Exception));
				
				state.InjectExceptionCall();
				state.InjectEndTry();
			}

			//--emit any "left-overs" 
			if (offset > 0)
			{
			    // Held-back instructions are emitted after every injected block has closed,
			    // because ret may not stand inside a try.
			    for (Int32 i = instructions.Count-offset; i < instructions.Count; i++)
			    {
			        var instr = instructions[i];
			        EmitCode(body, Labels, instr, state, instructions);
			    }
			}
		}

		/// <summary>
		/// Prepares the method for regeneration.
		/// This method creates the necessary amount of additional labels
		/// for the injected code and reads the original method's instructions.
		/// </summary>
		private static Int32 SetupMethod(EmitState state, 
                             IList<ILInstruction> instructions, 
                             Dictionary<Int32, Label> labels,
		                     Int32 offset)
		{
			if (DoDeepInjection(state.Options))
			{
				//If last instruction is ret then we need to add whole thing as a try block/label
				//since we are going to need to add a catch block
				//
				var lastInstr = instructions.Last();

				// A final ret or throw is kept out of the injected blocks.
				if (lastInstr.OpCode.FlowControl == FlowControl.Return ||
					lastInstr.OpCode.FlowControl == FlowControl.Throw)
				{
					offset = 1;
				}

				// After a throw, the injected catch lets execution go on past it, so a ret is
				// needed to keep the method from running off its end. Offset -1 keys this ret's
				// label, and no read instruction has a negative offset.
				if (lastInstr.OpCode.FlowControl == FlowControl.Throw)
				{
					instructions.Add(new ILInstruction()
					{
						OpCode = OpCodes.Ret,
						Offset = -1
					});
				}
			}

			//create labels for each instruction in advance
			//this needs to be done to ensure that all labels can be used
			//when they are needed.
			foreach (var instr in instructions)
			    labels[instr.Offset] = state.Generator.DefineLabel();

			return offset;
		}

		/// <summary>
		/// Emits the code for the instructions.
		/// </summary>
		private static void EmitCode(MethodBody body, 
										Dictionary<Int32, Label> labels, 
										ILInstruction instr, 
										EmitState state, 
										IList<ILInstruction> instructions)
		{
			// The label is marked before the method's own try or handler markers, so a jump to
			// this instruction lands ahead of them.
			state.Generator.MarkLabel(labels[instr.Offset]);

			//--emits error-handling it is necessary
			EmitExceptions(body, labels, instr, state);

			//--emit the actual instruction
			Reemit(instr, labels, state);
		}
		//-------------IL instruction matching methods used to
		//match IL instructions
		static ILInstruction GetInstr(IList<ILInstruction> instructions,
		                              int curindex)
		{
			var instr = instructions.ElementAtOrDefault(curindex);
			return instr;
		}

		static string GetInstrStr(IList<ILInstruction> instructions,
		                          int curindex)
		{
			var instr = GetInstr(instructions, curindex);
			if (instr == null)
				return "";

			// Gives "" for an index outside the list, so patterns at the method's edges simply
			// fail to match.
			return instr.OpCode.ToString().ToLower();
		}

		static bool NeedJump(IList<ILInstruction> instructions,
		                     int curindex, ref Int32 jmpIndex)
		{
			var cinstr = GetInstr(instructions, curindex);

			var instr1 = GetInstrStr(instructions, curindex-2);
			var instr2 = GetInstrStr(instructions, curindex-1);

    		// Matches stloc.0, ldloc.0, then a conditional branch. jmpIndex is set to the branch's
    		// target offset. The first two instructions of a method never match.
    		if ((cinstr.OpCode.FlowControl == FlowControl.Cond_Branch) &&
    		    (instr1 == "stloc.0") &&
    		    (instr2 == "ldloc.0")   )
    		{
    			jmpIndex = (int)cinstr.Operand;

    			return true;
    		}

    		return false;
		}


		static bool ShouldTry(IList<ILInstruction> instructions, 
		                       int curindex)
		{
			var iRet = false;

			var instr1 = GetInstrStr(instructions, curindex-1);
			var instr2 = GetInstrStr(instructions, curindex);
			var instr3 = GetInstrStr(instructions, curindex+1);

			if (instr1.StartsWith("st") && !instr1.StartsWith("stelem"))
			{
				iRet = true;
			}

			return iRet;
		}

		static bool CanCatchStoreElement(IList<ILInstruction> instructions, 
										int curindex)
		{
			//loop back thru instructions till dup, if dup is preceded by "newarr"
			//then this is a StoreElement we don't want
			var instr2 = GetInstrStr(instructions, curindex);
			
			// Walks back to the nearest newarr before a stelem.ref. If that array goes straight
			// into local 0, the store does not end a statement. With no newarr found, the store
			// counts as an end.
			if (instr2 == "stelem.ref")
			{
				for (Int32 i=curindex-1;i >= 0; i--)
				{
					var instr3 = GetInstrStr(instructions, i);
					
					if (instr3.StartsWith("newarr"))
					{
						var instr4 = GetInstrStr(instructions, i + 1);

						if (instr4 == "stloc.0")
							return false;

						return true;
					}
				}
			}
			
			return true;
		}

		internal static bool ShouldCatch(IList<ILInstruction> instructions,
		                       int curindex)
		{
			var iRet = false;

			var instr1 = GetInstrStr(instructions, curindex-1);
			var instr2 = GetInstrStr(instructions, curindex);
			var instr3 = GetInstrStr(instructions, curindex+1);

			// A store ends a statement unless it directly follows a newarr or another stloc.
			if (instr2.StartsWith("st") && CanCatchStoreElement(instructions, curindex) &&
			    (!instr1.StartsWith("newarr") && !instr1.StartsWith("stloc")))
			{
				iRet = true;
			}
			else if ((instr2 == "pop" || instr2 == "nop") && instr1.StartsWith("call"))
			{
				//for suppressing unused return values
				iRet = true;
			}
			else if (instr2 == "throw")
			{
				//a statement that raises an error: resume after it
				iRet = true;
			}

			return iRet;
		}

		//injects text try/catch/end try code
		private static void EmitExceptions(MethodBody body, 
		                        Dictionary<Int32, Label> labels, 
		                        ILInstruction instr, 
		                        EmitState state)
		{
			//--insert a try if it is necessary
			if (body.ExceptionHandlingClauses.Any(e => (e.TryOffset == instr.Offset)))
			{
    			state.EmitTry(false);
			}

			body.ExceptionHandlingClauses.Where(e => e.HandlerOffset == instr.Offset)
			     .ForEach(e =>
			     {
					    // Finally clauses begin a finally block. Every other clause begins a catch
					    // for its CatchType.
					    if (e.Flags == ExceptionHandlingClauseOptions.Finally)
					        state.EmitFinally(false);
					    else
					        state.EmitCatch(e.CatchType, false);
					});

			//--insert an end try block if it is necessary
			//  (not where the next catch of the same try begins)
			if (body.ExceptionHandlingClauses.Any(e => (e.HandlerOffset + e.HandlerLength == instr.Offset)
			        && !body.ExceptionHandlingClauses.Any(n => n.TryOffset == e.TryOffset && n.TryLength == e.TryLength && n.HandlerOffset == instr.Offset)))
			{
    			state.EmitEndTry(false);
			}
		}

		private static void SetLocals(MethodBody body, EmitState state)
		{
			var variables = body.LocalVariables;

			foreach (var vi in variables)
			{
				// Locals are declared in source order, so every ldloc and stloc index still names
				// the same slot.
				state.Generator.DeclareLocal(vi.LocalType);
			}
		}

		private static List<Type> GetArguments(Action srcAction, MethodInfo meth)
		{
			var parms = meth.GetParameters();
			return GetArguments(srcAction, parms);
		}

		private static List<Type> GetArguments(Action srcAction, ParameterInfo[] paramList)
		{
			var types = new List<Type>();

			// The bound target becomes parameter 0, where an instance body expects this.
			if (srcAction.Target != null)
				types.Add(srcAction.Target.GetType());

			for (int i = 0; i < paramList.Length; i++)
			{
				types.Add(paramList[i].ParameterType);
			}

			return types;
		}
		
	}
}
