/*
 * Declares an empty internal class with no fields or methods.
 */
using MessagingHelper;

namespace EmptyTypes
{
    class EmptyHolder
    {
    }
}
