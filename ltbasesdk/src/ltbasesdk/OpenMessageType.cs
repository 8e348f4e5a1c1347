namespace ltbasesdk
{
    /// <summary>
    /// Button layout of an LTMessageBoxUI dialog.
    /// </summary>
    public enum OpenMessageType
    {
        /// <summary>One button in the middle; it closes the dialog and runs onMiddle.</summary>
        Middle,
        /// <summary>Two buttons: sure only closes, cancel closes and runs onCancel.</summary>
        SureandCancle
    }
}
