namespace GUIEditor.GUI
{
    /// <summary>
    /// Settings shared by the clones made for one paste: source and destination skin and dialog,
    /// the substrings replaced in parameter names, view ids and group ids, and the paste position
    /// ("Left", "Right", "Top", "Bottom").
    /// </summary>
    public class PasteProperties
    {
        CSkin m_sourceSkin;
        CDialog m_sourceDialog;
        CDialog m_destinationDialog;
        CSkin m_destinationSkin;
        string m_controlNamesToBeReplaced = "";
        string m_controlNamesToReplace = "";
        string m_viewIdsToBeReplaced = "";
        string m_viewIdsToReplace = "";
        string m_controlGroupToBeReplaced = "";
        string m_controlGroupToReplace = "";
        string m_pastePosition = "";

        public CSkin SourceSkin
        {
            get { return m_sourceSkin; }
            set { m_sourceSkin = value; }
        }

        public CDialog SourceDialog
        {
            get { return m_sourceDialog; }
            set { m_sourceDialog = value; }
        }

        public CDialog DestinationDialog
        {
            get { return m_destinationDialog; }
            set { m_destinationDialog = value; }
        }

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

        public string ControlNamesToBeReplaced
        {
            get { return m_controlNamesToBeReplaced; }
            set { m_controlNamesToBeReplaced = value; }
        }

        public string ControlNamesToReplace
        {
            get { return m_controlNamesToReplace; }
            set { m_controlNamesToReplace = value; }
        }

        public string ViewIdsToBeReplaced
        {
            get { return m_viewIdsToBeReplaced; }
            set { m_viewIdsToBeReplaced = value; }
        }

        public string ViewIdsToReplace
        {
            get { return m_viewIdsToReplace; }
            set { m_viewIdsToReplace = value; }
        }

        public string ControlGroupToBeReplaced
        {
            get { return m_controlGroupToBeReplaced; }
            set { m_controlGroupToBeReplaced = value; }
        }

        public string ControlGroupToReplace
        {
            get { return m_controlGroupToReplace; }
            set { m_controlGroupToReplace = value; }
        }

        public string PastePosition
        {
            get { return m_pastePosition; }
            set { m_pastePosition = value; }
        }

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
