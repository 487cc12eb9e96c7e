/*
 * Receives events: the sender, a GameEvents value and its argument, such as a Vector3EventArg.
 */
using System;

namespace com.jalnevo.framework
{
    interface ISubscriber
    {
        void Notify(object sender, GameEvents gameEvent, EventArgs eventArg);
    }
}
