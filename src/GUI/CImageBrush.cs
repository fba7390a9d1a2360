/*
 * Abstract base for the fill brushes a layer keyframe carries, holding the skin, the owning
 * keyframe and the XML element name that also serves as the brush type. Three static CreateBrush
 * overloads build the solid, texture or linear-gradient subclass from an XML node, a type name or
 * an existing brush, and return null for any other name. Save writes the element that subclasses
 * then fill in. OnPropertyChanged reports edits to the owning keyframe.
 */
using System;
using System.Drawing.Design;
using System.Drawing;
using System.Xml;

namespace GUIEditor.GUI
{
	public abstract class CImageBrush
	{
		protected CSkin m_skin = null;
		protected string m_nodeName = "";
		protected CImageLayerKeyframe m_keyframe = null;
		protected System.Windows.Forms.Control m_propertyGrid = null;

		// CCTOR
		public CImageBrush(CImageBrush source)
		{
			// A copy shares the source's keyframe and skin rather than getting its own;
			// m_propertyGrid is not copied.
			m_nodeName = source.m_nodeName;
			m_keyframe = source.m_keyframe;
			m_skin = source.m_skin;
		}
		public CImageBrush(CImageLayerKeyframe keyframe)
		{
			m_keyframe = keyframe;
			// The skin is reached through the keyframe's layer and image, so that whole chain must
			// be set. This constructor leaves m_nodeName empty.
			m_skin = keyframe.ParentLayer.ParentImage.Skin;
		}
		public CImageBrush(CImageLayerKeyframe keyframe, XmlNode node)
		{
			m_keyframe = keyframe;
			m_skin = keyframe.ParentLayer.ParentImage.Skin;
			// The element name is kept so that Save writes the same name back and Type can
			// dispatch copies.
			m_nodeName = node.Name;
		}

		/// <summary>
		/// The base brush uses no named colors, so replacing and usage checks do nothing until a
		/// subclass overrides them.
		/// </summary>
		public virtual void ReplaceColor(CNamedColor oldColor, CNamedColor newColor) { }

		// Properties
		public string Type { get { return m_nodeName; } }

		// Methods
		public override string ToString()
		{
			return m_nodeName;
		}
		protected void OnPropertyChanged()
		{
			m_keyframe.NotifyPropertyChange();
		}
		public abstract Brush GetBrush(RectangleF layerRectangle, float scaleFactor);
		public virtual bool IsUsingColor(CNamedColor color)
		{
			return false;
		}
		public virtual XmlElement Save(XmlElement parentElement)
		{
			// The new empty element is returned so that an override can add its own attributes to
			// it.
			XmlElement gradientElement = parentElement.OwnerDocument.CreateElement(m_nodeName);
			parentElement.AppendChild(gradientElement);
			return gradientElement;
		}

		public static CImageBrush CreateBrush(CImageLayerKeyframe keyframe, XmlNode node)
		{
			switch (node.Name)
			{
				case "SolidBrush":
					return new CSolidImageBrush(keyframe, node);
				case "TextureBrush":
					return new CTextureImageBrush(keyframe, node);
				case "LinearGradientBrush":
					return new CLinearGradientImageBrush(keyframe, node);
				default:
					return null;
			}
		}

		// Static members
		public static CImageBrush CreateBrush(CImageLayerKeyframe keyframe, string brushType)
		{
			switch (brushType)
			{
				case "SolidBrush":
					return new CSolidImageBrush(keyframe);
				case "TextureBrush":
					return new CTextureImageBrush(keyframe);
				case "LinearGradientBrush":
					return new CLinearGradientImageBrush(keyframe);
				default:
					return null;
			}
		}
		public static CImageBrush CreateBrush(CImageBrush sourceBrush)
		{
			if (sourceBrush == null)
			{
				return null;
			}
			// Dispatch is by Type rather than by runtime type, so a brush whose name is empty or
			// unknown copies to null.
			switch (sourceBrush.Type)
			{
				case "SolidBrush":
					return new CSolidImageBrush(sourceBrush as CSolidImageBrush);
				case "TextureBrush":
					return new CTextureImageBrush(sourceBrush as CTextureImageBrush);
				case "LinearGradientBrush":
					return new CLinearGradientImageBrush(sourceBrush as CLinearGradientImageBrush);
				default:
					return null;
			}
		}
	}
}
