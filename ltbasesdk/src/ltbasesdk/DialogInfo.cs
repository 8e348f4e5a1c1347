using System;

namespace ltbasesdk
{
    /// <summary>
    /// What an LTMessageBoxUI shows and does; filled with object initialisers. A label left null
    /// or empty gets a plain default.
    /// </summary>
    public class DialogInfo
    {
        public OpenMessageType openType;

        /// <summary>The message.</summary>
        public string warnInfo;

        /// <summary>Label of the sure button (and of the Middle button).</summary>
        public string sureBtnInfo;

        /// <summary>Label of the cancel button.</summary>
        public string cancleBtnInfo;

        /// <summary>Runs after the Middle button has closed the dialog.</summary>
        public Action onMiddle;

        /// <summary>Runs after the cancel button has closed the dialog.</summary>
        public Action onCancel;
    }
}
