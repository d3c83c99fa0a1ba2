/*
 * Holds the literal/length and distance trees one block decodes with.
 */
namespace App.Loading
{
    internal sealed class CodeTables
    {
        internal HuffmanNode literalTree;
        internal HuffmanNode distanceTree;
    }
}
