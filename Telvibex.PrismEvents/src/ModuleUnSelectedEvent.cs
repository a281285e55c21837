/*
 * Declares a Prism pub/sub event type that carries no payload.
 */
namespace Telvibex.PrismEvents
{
    using Prism.Events;

    public class ModuleUnSelectedEvent : PubSubEvent
    {
        public ModuleUnSelectedEvent() { }
    }
}
