using System.Collections.Generic;

namespace MigrationSupport.ILInjection.Classes.Emit
{
    /// <summary>
    /// A switch instruction, with the absolute offsets of its case targets.
    /// </summary>
    public class SwitchInstruction : ILInstruction
    {
        public SwitchInstruction()
        {
            // Starts empty; the private setter means the list is only filled, never replaced.
            Cases = new List<int>();
        }

        public List<int> Cases { get; private set; }
    }
}
