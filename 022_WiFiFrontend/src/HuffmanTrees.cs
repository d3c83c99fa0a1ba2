/// <summary>
/// Holds the literal/length and distance decoding trees that one block uses together.
/// </summary>
internal sealed class HuffmanTrees
{
    internal HuffmanNode LiteralTree;
    internal HuffmanNode DistanceTree;
}
