namespace System.Runtime.CompilerServices
{
    [
        AttributeUsage(AttributeTargets.Class
                       | AttributeTargets.Property
                       | AttributeTargets.Field
                       | AttributeTargets.Event
                       | AttributeTargets.Parameter
                       | AttributeTargets.ReturnValue
                       | AttributeTargets.GenericParameter,
                       AllowMultiple = false,
                       Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        // Stores the byte[] that makes up the encoded NullableAttribute
        public readonly byte[] NullableFlags;

        // Initializes the attribute to refer to a single object.
        public NullableAttribute(byte flag)
        {
            // A single flag applies to the whole type, including any nested type arguments.
            NullableFlags = new byte[] { flag };
        }

        // Initalizes the attribute to represent a complex object.
        public NullableAttribute(byte[] flags)
        {
            // The array is stored as given, not copied, so a caller changing it later also changes
            // this attribute.
            NullableFlags = flags;
        }
    }
}
