using System.Xml;
using System.Drawing.Design;
using GUIEditor.PropertyEditors;
using System.ComponentModel;

namespace GUIEditor.GUI
{
	/// <summary>
	/// Slider control whose only extra setting is the handle image; orientation is derived from its
	/// size.
	/// </summary>
	class CSlider : CControl
	{
		CImage m_handleImage = null;

		[Category("CSlider")]
		[Editor(typeof(CImagePropertyEditor), typeof(UITypeEditor))]
		public CImage HandleImage
		{
			get { return m_handleImage; }
			set { m_handleImage = value; }
		}

		/// <summary>
		/// Figure out the type of slider based on the dimensions.
		/// </summary>
		public SliderTypeEnum SliderType
		{
			get
			{
				// A square slider counts as horizontal.
				if (Height > Width)
				{
					return SliderTypeEnum.VerticalSlider;
				}
				return SliderTypeEnum.HorizontalSlider;
			}
		}

		/// <summary>
		/// Creates a new CSlider with default values
		/// </summary>
		public CSlider()
			: base()
		{
			this.m_nodeName = "CSlider";
		}

		/// <summary>
		/// Creates a new CSlider.
		/// </summary>
		/// <param name="skin">Parent CSkin</param>
		/// <param name="parent">Parent CViewContainer</param>
		public CSlider(CSkin skin, CView parent)
			: base(skin, "CSlider", parent)
		{

		}

		/// <summary>
		/// Creates a new instance of CSlider based on an XML node.
		/// </summary>
		/// <param name="skin">Parent Skin</param>
		/// <param name="node">XML node containing properties.</param>
		/// <param name="parent">Parent VIewContainer</param>
		public CSlider(CSkin skin, XmlNode node, CView parent)
			: base(skin, node, parent)
		{
			// The base constructor already received the skin and node; the node name is taken from
			// the XML so the element name round-trips on save.
			m_skin = skin;
			m_nodeName = node.Name;

			if (node.Attributes["handleImageId"] != null)
			{
				m_handleImage = m_skin.GetImage(node.Attributes["handleImageId"].Value);
			}

			// The background offset is reset to zero for sliders whatever the base constructor
			// read.
			m_backOffset.X = 0;
			m_backOffset.Y = 0;
		}

		/// <summary>
		/// Saves the CSlider an XML node
		/// </summary>
		/// <param name="parentElement">Parent node to store this node in.</param>
		/// <returns>Current node to write all data to.</returns>
		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement node = base.Save(parentElement);

			if (m_handleImage != null)
			{
				node.SetAttribute("handleImageId", m_handleImage.Id);
			}

			return node;
		}
	}
}
