/*
 * Defines collection-change notification: an interface exposing a CollectionChanged event, an enum
 * of change kinds numbered 0 to 4, and a handler delegate that receives the sender and the event
 * arguments.
 */
using PlatformSupport.Collections.Specialized;

namespace PlatformSupport.Collections.Specialized {
    public interface INotifyCollectionChanged {
        event NotifyCollectionChangedEventHandler CollectionChanged;
    }

    public enum NotifyCollectionChangedAction {
        Add = 0,
        Remove = 1,
        Replace = 2,
        Move = 3,
        Reset = 4
    }

    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);
}
