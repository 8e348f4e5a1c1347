// Stand-in for BestHTTP's PlatformSupport.Collections.Specialized: the event-args class that the
// SDK's own INotifyCollectionChanged / NotifyCollectionChangedEventHandler declarations name.
using System;

namespace PlatformSupport.Collections.Specialized
{
    public class NotifyCollectionChangedEventArgs : EventArgs
    {
    }
}
