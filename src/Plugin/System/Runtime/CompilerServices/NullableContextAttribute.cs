/*
 * Defines an attribute holding a single byte flag. It can be applied to classes, delegates,
 * interfaces, methods and structs, at most once per target, and derived types do not inherit it.
 */
namespace System.Runtime.CompilerServices
{
    [
        AttributeUsage(AttributeTargets.Class
                       | AttributeTargets.Delegate
                       | AttributeTargets.Interface
                       | AttributeTargets.Method
                       | AttributeTargets.Struct,
                       AllowMultiple = false,
                       Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// Stores the byte passed to the constructor. It is readonly, so it cannot change after
        /// construction.
        /// </summary>
        public readonly byte Flag;

        // Initializes the attribute with the specified value.
        public NullableContextAttribute(byte flag)
        {
            this.Flag = flag;
        }
    }
}
