namespace GUIEditor.GUI
{
    /// <summary>
    /// Settings shared by the clones made for one paste: source and destination skin and dialog,
    /// the substrings replaced in parameter names, view ids and group ids, and the paste position
    /// ("Left", "Right", "Top", "Bottom").
    /// </summary>
    public class PasteProperties
    {
        CSkin m_destinationSkin;

        public CSkin SourceSkin { get; set; }
        public CDialog SourceDialog { get; set; }
        public CDialog DestinationDialog { get; set; }

        /// <summary>
        /// Changing the skin clears the source of the former paste, which the next clone sets again,
        /// and makes the destination dialog the new skin's main dialog.
        /// </summary>
        public CSkin DestinationSkin
        {
            get { return m_destinationSkin; }
            set
            {
                if (value == m_destinationSkin)
                    return;
                if (m_destinationSkin != null)
                {
                    SourceSkin = null;
                    SourceDialog = null;
                }
                m_destinationSkin = value;
                DestinationDialog = value != null && value.Frame != null ? value.Frame.Dialog : null;
            }
        }

        public string ControlNamesToBeReplaced { get; set; } = "";
        public string ControlNamesToReplace { get; set; } = "";
        public string ViewIdsToBeReplaced { get; set; } = "";
        public string ViewIdsToReplace { get; set; } = "";
        public string ControlGroupToBeReplaced { get; set; } = "";
        public string ControlGroupToReplace { get; set; } = "";
        public string PastePosition { get; set; } = "";

        /// <summary>
        /// Converts a size from the source skin's scale to the destination skin's.
        /// </summary>
        public int Scale(int value)
        {
            if (SourceSkin == null || DestinationSkin == null)
                return value;
            return value * DestinationSkin.ScaleFactor / SourceSkin.ScaleFactor;
        }
    }
}
