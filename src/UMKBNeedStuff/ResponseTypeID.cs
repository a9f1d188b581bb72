/*
 * The response type sent with a names request; Lib is its only member.
 */
namespace UMKBNeedStuff
{
    public enum ResponseTypeID
    {
        Lib
    }
}
