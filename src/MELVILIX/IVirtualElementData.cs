namespace MELVILIX
{
    /// <summary>
    /// One row's data in a VirtualList. The list only hands it to its view's UpdateElement, which
    /// casts it back to its own type.
    /// </summary>
    public interface IVirtualElementData
    {
    }
}
