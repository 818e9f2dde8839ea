// Stand-in for the Blend SDK's Microsoft.Expression.Drawing assembly, which no registry serves:
// only the arrow direction type that the trainer's arrow items store in their .item files.
namespace Microsoft.Expression.Media
{
    /// <summary> Направление стрелки. </summary>
    public enum ArrowOrientation
    {
        Right,
    }
}
