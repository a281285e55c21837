/*
 * Prism pub-sub event whose payload is a plain string, with no wrapper class.
 */
using Prism.Events;

namespace Telvibex.PrismEvents
{
    public class LanguageChangedEvent : PubSubEvent<string> { }
}
