/*
 * Prism pub-sub event with an untyped Object payload, so subscribers must cast it to use it.
 */
using Prism.Events;
using System;

namespace Telvibex.PrismEvents
{
    public class PropGroupFiltersChangedEvent : PubSubEvent<Object> { }
}
