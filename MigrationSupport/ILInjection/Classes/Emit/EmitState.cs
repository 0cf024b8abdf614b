using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace MigrationSupport.ILInjection.Classes.Emit
{
    /// <summary>
    /// The state of one method's re-emission: the generator, the instruction being emitted, and
    /// the try/catch blocks that are injected around its statements.
    /// </summary>
    /// <remarks>
    /// An injected try spans one statement: it opens where the evaluation stack is empty and closes
    /// at the next instruction where ILBuilder places a catch and the stack is empty again. A
    /// statement that branches, is the target of a branch after its first instruction, returns, or
    /// rethrows is left as it is, so the emitted IL stays valid; one that ends in a throw is caught.
    /// </remarks>
    internal class EmitState
    {
        /// <summary>
        /// Found by name and by its single Exception parameter. The injected catch calls this
        /// overload with the caught exception as its only argument.
        /// </summary>
        private static readonly MethodInfo _handleException = typeof(ILBuilder).GetMethod("HandleException", new[] { typeof(Exception) });

        private IList<ILInstruction> _analysed;
        private int[] _depthBefore;
        private int[] _depthAfter;
        private HashSet<int> _targets;
        private bool _injectedTryOpen;
        private bool _injectedCatchOpen;
        /// <summary>
        /// -1 while no injected try is open. Otherwise it is the index of the instruction after
        /// which the injected catch must begin.
        /// </summary>
        private int _injectedTryEnd = -1;

        public ILGenerator Generator { get; set; }
        public Options Options { get; set; }
        public Action<string> LogAction { get; set; }
        public Action<ILInstruction, string> LogInstructionAction { get; set; }
        public Action<Exception> ExceptionAction { get; set; }

        public bool try_enabled { get; set; }
        public bool InDynamicBlock { get; set; }

        public IList<ILInstruction> Instructions { get; set; }
        public ILInstruction CurInstr { get; set; }
        public int CurInstrIndex { get; set; }
        public ILInstruction NextInstr { get; set; }
        public ILInstruction NextInstr2 { get; set; }

        public void Log(string message)
        {
            if (LogAction != null) LogAction(message);
        }

        public void Log(ILInstruction instruction, string message)
        {
            if (LogInstructionAction != null) LogInstructionAction(instruction, message);
            else Log(message);
        }

        #region Injected blocks

        /// <summary>
        /// Opens a try block before the current instruction when a whole statement starts here.
        /// </summary>
        public void InjectTry()
        {
            // Injected blocks never nest. None opens inside a dynamic call-site sequence, or
            // before the instruction list is set.
            if (_injectedTryOpen || !try_enabled || InDynamicBlock || Instructions == null) return;
            if (Options.ResumeNext != ResumeNextLevel.DeepTryCatch && Options.ResumeNext != ResumeNextLevel.ILParseTesting) return;

            // Analysis runs once per instruction list, so calling this at every instruction costs
            // a single pass per method.
            Analyse();
            int end = StatementEnd(CurInstrIndex);
            if (end < 0) return;

            Generator.BeginExceptionBlock();
            _injectedTryOpen = true;
            _injectedTryEnd = end;
            Log(CurInstr, "try :injected");
        }

        public void InjectCatch(Type exceptionType)
        {
            // The catch goes only at the end StatementEnd chose. A ShouldCatch match at any
            // earlier instruction does nothing here.
            if (!_injectedTryOpen || _injectedCatchOpen || CurInstrIndex != _injectedTryEnd) return;
            Generator.BeginCatchBlock(exceptionType);
            _injectedCatchOpen = true;
            Log("catch " + exceptionType.FullName + " :injected");
        }

        /// <summary>
        /// In the injected catch block: hands the exception on the stack to ILBuilder.HandleException.
        /// </summary>
        public void InjectExceptionCall()
        {
            if (!_injectedCatchOpen) return;
            Generator.Emit(OpCodes.Call, _handleException);
            Log("call HandleException :injected");
        }

        public void InjectEndTry()
        {
            if (!_injectedCatchOpen) return;
            Generator.EndExceptionBlock();
            _injectedTryOpen = false;
            _injectedCatchOpen = false;
            _injectedTryEnd = -1;
            Log("end try :injected");
        }

        /// <summary>
        /// Exception blocks must nest, so an injected try cannot span one of the method's own try,
        /// catch, finally or end markers. It is closed just before them. The current instruction is
        /// not yet emitted, so the closed try covers only the instructions before it.
        /// </summary>
        private void CloseInjectedTry()
        {
            if (!_injectedTryOpen) return;
            // Moving the end to this index lets the index check in InjectCatch pass.
            _injectedTryEnd = CurInstrIndex;
            InjectCatch(typeof(Exception));
            InjectExceptionCall();
            InjectEndTry();
        }

        #endregion

        #region The method's own blocks

        public void EmitTry(bool injected)
        {
            CloseInjectedTry();
            Generator.BeginExceptionBlock();
            Log(CurInstr, "try");
        }

        public void EmitCatch(Type exceptionType, bool injected)
        {
            CloseInjectedTry();
            Generator.BeginCatchBlock(exceptionType);
            Log(CurInstr, "catch " + exceptionType);
        }

        public void EmitFinally(bool injected)
        {
            CloseInjectedTry();
            Generator.BeginFinallyBlock();
            Log(CurInstr, "finally");
        }

        public void EmitEndTry(bool injected)
        {
            CloseInjectedTry();
            Generator.EndExceptionBlock();
            Log(CurInstr, "end try");
        }

        #endregion

        #region Statement analysis

        /// <summary>
        /// The index of the instruction that ends the statement starting at start, or -1 when no
        /// try block can be placed around it.
        /// </summary>
        private int StatementEnd(int start)
        {
            // A try block must begin with an empty evaluation stack.
            if (_depthBefore[start] != 0) return -1;

            for (int i = start; i < Instructions.Count; i++)
            {
                var instruction = Instructions[i];
                // The depth is unknown here: the instruction is not reached by normal flow, or its
                // stack effect could not be worked out.
                if (_depthBefore[i] < 0) return -1;
                // A branch into the middle would enter the try from outside, which IL forbids. A
                // branch to the first instruction is allowed, because that label is marked after
                // BeginExceptionBlock.
                if (i > start && _targets.Contains(instruction.Offset)) return -1;

                var flow = instruction.OpCode.FlowControl;
                // None of these may leave or sit inside a try as emitted: branches out need leave,
                // ret is not allowed in a try, and rethrow belongs only in a handler.
                if (flow == FlowControl.Branch || flow == FlowControl.Cond_Branch || flow == FlowControl.Return ||
                    instruction.OpCode == OpCodes.Rethrow || instruction.OpCode.OperandType == OperandType.InlineSwitch)
                    return -1;

                // after a throw the injected catch goes on with the next instruction: only where others enter it with an empty stack
                if (ILBuilder.ShouldCatch(Instructions, i) && _depthAfter[i] == 0)
                    return instruction.OpCode == OpCodes.Throw && i + 1 < Instructions.Count && _depthBefore[i + 1] > 0 ? -1 : i;
            }
            return -1;
        }

        /// <summary>
        /// Works out the evaluation stack depth before and after each instruction reached by normal
        /// flow (others stay -1), and the offsets that branches jump to.
        /// </summary>
        private void Analyse()
        {
            // The list is compared by reference. Items added to the same list after analysis are
            // not seen, so SetCode sets Instructions only after SetupMethod has appended its ret.
            if (_analysed == Instructions) return;
            _analysed = Instructions;

            int count = Instructions.Count;
            var index = new Dictionary<int, int>();
            for (int i = 0; i < count; i++) index[Instructions[i].Offset] = i;

            _targets = new HashSet<int>();
            foreach (var instruction in Instructions)
                foreach (var target in Targets(instruction)) _targets.Add(target);

            _depthBefore = Enumerable.Repeat(-1, count).ToArray();
            _depthAfter = Enumerable.Repeat(-1, count).ToArray();
            var pending = new Stack<int>();
            // Only normal flow from instruction 0 is followed. Handler entry points are not
            // seeded, so handler code keeps -1 unless normal flow reaches it.
            _depthBefore[0] = 0;
            pending.Push(0);

            while (pending.Count > 0)
            {
                int i = pending.Pop();
                var instruction = Instructions[i];
                int after = StackEffect(instruction, _depthBefore[i]);
                // An unknown effect ends this path. Instructions only reachable through it keep
                // -1.
                if (after < 0) continue;
                _depthAfter[i] = after;

                var flow = instruction.OpCode.FlowControl;
                // leave empties the evaluation stack, so its target starts at depth 0. The depth
                // after the leave itself is already recorded.
                if (instruction.OpCode == OpCodes.Leave || instruction.OpCode == OpCodes.Leave_S) after = 0;

                var next = new List<int>();
                foreach (var target in Targets(instruction))
                    if (index.ContainsKey(target)) next.Add(index[target]);
                // leave counts as Branch here, so it gets no fall-through either.
                if (flow != FlowControl.Branch && flow != FlowControl.Return && flow != FlowControl.Throw && i + 1 < count)
                    next.Add(i + 1);

                foreach (int n in next)
                {
                    // The first depth found wins. Valid IL has the same depth on every path into
                    // an instruction, so none is checked again.
                    if (_depthBefore[n] >= 0) continue;
                    _depthBefore[n] = after;
                    pending.Push(n);
                }
            }
        }

        private static IEnumerable<int> Targets(ILInstruction instruction)
        {
            var switchInstruction = instruction as SwitchInstruction;
            if (switchInstruction != null) return switchInstruction.Cases;

            var flow = instruction.OpCode.FlowControl;
            // A branch whose operand is not an int offset adds no target.
            if ((flow == FlowControl.Branch || flow == FlowControl.Cond_Branch) && instruction.Operand is int)
                return new[] { (int)instruction.Operand };

            return Enumerable.Empty<int>();
        }

        /// <summary>
        /// The stack depth after the instruction, or -1 when it cannot be worked out.
        /// </summary>
        private static int StackEffect(ILInstruction instruction, int depth)
        {
            var code = instruction.OpCode;
            int pops, pushes;

            var method = instruction.Operand as MethodBase;
            if (code.StackBehaviourPop == StackBehaviour.Varpop)
            {
                // ret always leaves depth 0. Any other variable pop without a method operand
                // cannot be counted.
                if (method == null || code == OpCodes.Ret) return code == OpCodes.Ret ? 0 : -1;
                pops = method.GetParameters().Length;
                // Instance calls also pop this. Example: callvirt on a method with 2 parameters
                // pops 3. newobj creates its object rather than popping it.
                if (method.CallingConvention.HasFlag(CallingConventions.HasThis) && code != OpCodes.Newobj) pops++;
            }
            else
            {
                pops = BehaviourCount(code.StackBehaviourPop);
            }

            if (code.StackBehaviourPush == StackBehaviour.Varpush)
            {
                var methodInfo = method as MethodInfo;
                if (method == null) return -1;
                pushes = methodInfo != null && methodInfo.ReturnType != typeof(void) ? 1 : 0;
            }
            else
            {
                pushes = BehaviourCount(code.StackBehaviourPush);
            }
            // newobj always pushes the new object, although the constructor itself returns void.
            if (code == OpCodes.Newobj) pushes = 1;

            int after = depth - pops + pushes;
            // A negative result means the assumed depth was wrong, so it is reported as unknown.
            return after < 0 ? -1 : after;
        }

        private static int BehaviourCount(StackBehaviour behaviour)
        {
            if (behaviour == StackBehaviour.Pop0 || behaviour == StackBehaviour.Push0) return 0;
            // Counts the parts of the enum name. Pop1_pop1 gives 2, Popref_popi_popi gives 3, and
            // Push1 or Pushi gives 1.
            return behaviour.ToString().Split('_').Length;
        }

        #endregion
    }
}
