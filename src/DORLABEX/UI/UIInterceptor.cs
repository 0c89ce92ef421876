/*
 * Declares an empty public class in the UI namespace with no members.
 */
namespace DORLABEX.UI
{
    public class UIInterceptor
    {
    }
}
