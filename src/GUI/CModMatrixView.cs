using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// The container of a modulation matrix (its rows of CModMatrixParameter, -ModulationSource
    /// and -ModulationType controls); it loads, draws and saves its children like CViewContainer.
    /// </summary>
    public class CModMatrixView : CViewContainer
    {
        public CModMatrixView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CModMatrixView", parent)
        {
        }

        public CModMatrixView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
        }
    }
}
