/*
 * Registers a subscriber whose Notify the publisher calls later, as Zombie does.
 */
namespace com.jalnevo.framework
{
    interface IPublisher
    {
        void AddSubscriber(ISubscriber subscriber);
    }
}
