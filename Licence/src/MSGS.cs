/*
 * Four message kinds, empty through error, numbered 0 to 3 in declaration order.
 */
namespace Licence
{
    public enum MSGS
    {
        MSGS_EMPTY,
        MSGS_INFO,
        MSGS_WARNING,
        MSGS_ERROR
    }
}
