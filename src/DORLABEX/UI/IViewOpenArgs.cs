namespace DORLABEX.UI
{
    /// <summary>
    /// Marks a type that can be passed as a view's open arguments; it has no members.
    /// </summary>
    public interface IViewOpenArgs
    {
    }
}
