namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Indicated that the specified symbol was synthesized by the compiler.
    /// </summary>
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
