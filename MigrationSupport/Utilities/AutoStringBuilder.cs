/*
 * Wraps a StringBuilder so text can be built with + and passed to or from string implicitly. Each
 * + creates a new instance whose buffer holds both operands, leaving the left operand unchanged.
 */
using System.Text;

namespace MigrationSupport
{
    public class AutoStringBuilder
    {

        private StringBuilder m_buffer = new StringBuilder();

        public StringBuilder Buffer
        {
            get
            {
                return m_buffer;
            }
        }
        /// <summary>
        /// A null operand throws NullReferenceException here rather than giving a null string.
        /// </summary>
        public static implicit operator string(AutoStringBuilder op)
        {
            return op.ToString();
        }

        public static implicit operator AutoStringBuilder(string str)
        {
            AutoStringBuilder newASB = new AutoStringBuilder();
            newASB.Buffer.Append(str);
            return newASB;
        }

        public static AutoStringBuilder operator +(AutoStringBuilder op1, string op2)
        {
            AutoStringBuilder result = new AutoStringBuilder();
            result.Buffer.Append(op1.Buffer).Append(op2);
            return result;
        }

        /// <summary>
        /// Named form of +; it returns the same new instance the operator builds.
        /// </summary>
        public static AutoStringBuilder op_Concatenate(AutoStringBuilder op1, string op2)
        {
            return op1 + op2;
        }

        public override string ToString()
        {
            return Buffer.ToString();
        }

    }
}
