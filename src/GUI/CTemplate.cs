/*
 * Makes templates: dialogs flagged as templates that hold one view container, built in one of
 * several ways. The container can be cloned from another template, left empty under the "Master"
 * chunk, or read from XML. Some XML constructors use the node's first child as the container, and
 * one uses the node itself. The render parameter group and its name are plain stored values that
 * no constructor sets.
 */
using GUIEditor.ParameterMetadata;
using GUIEditor.Utility;
using System.Xml;

namespace GUIEditor.GUI
{
  /// <summary>
  ///  Templates are reusable instances of Views.
  /// </summary>
  public class CTemplate : CDialog
  {
    /// <summary>
    /// These stay null until assigned through the properties below.
    /// </summary>
    private CParameterGroup m_renderParameterGroup;
    private string m_renderParameterGroupName;

    public CTemplate(CSkin skin, CLayout layout, CTemplate otherDialog)
      : base(skin, layout)
    {
      m_name = otherDialog.Name;
      m_dataChunk = otherDialog.DataChunk;
      m_nodeName = "CTemplate";
      m_isTemplate = true;

      // The global paste destination is switched to this skin and template while the container is
      // cloned, and then restored. This makes the clone resolve against the new owner.
      CSkin oldDestSkin = CSkin.PasteProperties.DestinationSkin;
      CDialog oldDestDialog = CSkin.PasteProperties.DestinationDialog;
      CSkin.PasteProperties.DestinationSkin = skin;
      CSkin.PasteProperties.DestinationDialog = this;

      m_viewContainer = otherDialog.ViewContainer.Clone() as CViewContainer;

      CSkin.PasteProperties.DestinationSkin = oldDestSkin;
      CSkin.PasteProperties.DestinationDialog = oldDestDialog;
      
    }

    public CTemplate(CSkin skin, CLayout layout)
      : base(skin, layout)
    {
        m_nodeName = "CTemplate";
        m_name = "New Template";
        m_dataChunk = CParameterMetadata.Instance.GetChunk("Master");
        m_isTemplate = true;
    }

    public CTemplate(CSkin skin, CLayout layout, XmlNode node)
      : base(skin, layout, node)
    {
      m_nodeName = "CTemplate";
      // Both the "name" and "dataChunk" attributes are required here, because they are read
      // without a null check.
      m_name = node.Attributes["name"].Value;
      m_dataChunk = CParameterMetadata.Instance.GetChunk(node.Attributes["dataChunk"].Value);
      // Only the first child element becomes the container, and it is created with no parent view.
      m_viewContainer = CreateView(node.ChildNodes[0], null) as CViewContainer;

      m_isTemplate = true;
    }

    /// <summary>
    /// CTemplate's constructor
    /// </summary>
    /// <param name="skin">The parent skin</param>
    /// <param name="layout">The parent layout</param>
    /// <param name="node">The XmlNode for this element</param>
    /// <param name="name">The template's name</param>
    public CTemplate(CSkin skin, CLayout layout, XmlNode node, string name)
      : base(skin, layout, name)
    {
      m_nodeName = "CTemplate";

      // Here "dataChunk" is optional; when it is absent, m_dataChunk keeps whatever the base
      // constructor set.
      if (node.Attributes["dataChunk"] != null)
        m_dataChunk = CParameterMetadata.Instance.GetChunk(node.Attributes["dataChunk"].Value);

      // Unlike the other XML constructors, this one treats the node itself as the container
      // element.
      m_viewContainer = CreateView(node, null) as CViewContainer;

      m_isTemplate = true;
    }

    /// <summary>
    /// The name and data chunk come from the caller rather than from XML attributes.
    /// </summary>
    public CTemplate(CSkin skin, CLayout layout, string name, CParameterChunk dataChunk, XmlNode node)
      : base(skin, layout)
    {
      m_nodeName = "CTemplate";
      m_name = name;
      m_dataChunk = dataChunk;
      m_viewContainer = CreateView(node.ChildNodes[0], null) as CViewContainer;
      m_isTemplate = true;
    }

    public CParameterGroup RenderParameterGroup
    {
      get
      {
        return m_renderParameterGroup;
      }
      set
      {
        m_renderParameterGroup = value;
      }
    }

    public string RenderParameterGroupName
    {
      get
      {
        return m_renderParameterGroupName;
      }
      set
      {
        m_renderParameterGroupName = value;
      }
    }
  }
}
