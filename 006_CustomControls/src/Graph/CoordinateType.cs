/*
 * Declares the two coordinate kinds a graph axis can use, Normal and Log.
 */
namespace CustomControls.Graph
{
    public enum CoordinateType
    {
        Normal, Log
    }
}
