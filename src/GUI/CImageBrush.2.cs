/*
 * Abstract base for a keyframe's fill brush. Subclasses turn their settings into a System.Drawing
 * Brush through GetBrush. m_nodeName is both the XML element name and the Type key. The three
 * static CreateBrush overloads map "SolidBrush", "TextureBrush" and "LinearGradientBrush" to
 * subclasses, building from an XML node, from a type name, or by copying an existing brush. Each
 * overload returns null for any other name. The skin comes from the keyframe's parent layer and
 * that layer's parent image. Subclasses report changes back to the keyframe through
 * OnPropertyChanged.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;

namespace GUIEditor.GUI
{
    public abstract class CImageBrush
    {
        protected CSkin m_skin;
        protected CImageLayerKeyframe m_keyframe;
        protected Control m_propertyGrid;
		/// <summary>
		/// Only the XML and copy constructors set this. A brush built from a keyframe alone reports
		/// "" from Type and ToString unless a subclass sets it.
		/// </summary>
		protected string m_nodeName = "";


        public abstract Brush GetBrush(Rectangle layerRectangle, float scaleFactor);

        /// <summary>
        /// The copy shares the same keyframe and skin references as the source; m_propertyGrid is
        /// not copied.
        /// </summary>
        public CImageBrush(CImageBrush source)
        {
            m_nodeName = source.m_nodeName;
            m_keyframe = source.m_keyframe;
            m_skin = source.m_skin;
        }


        /// <summary>
        /// keyframe must be non-null and reach a parent image, because the skin is read through
        /// that chain right away.
        /// </summary>
        public CImageBrush(CImageLayerKeyframe keyframe)
        {
            m_keyframe = keyframe;
            m_skin = keyframe.ParentLayer.ParentImage.Skin;
        }


		public CImageBrush(CImageLayerKeyframe keyframe, XmlNode node)
        {
            m_keyframe = keyframe;
            m_skin = keyframe.ParentLayer.ParentImage.Skin;
			m_nodeName = node.Name;
        }

        public virtual void ReplaceColor(CNamedColor oldColor, CNamedColor newColor)
        {
		}


		public string Type { get { return m_nodeName; } }

		public override string ToString()
		{
			return m_nodeName;
		}


        /// <summary>
        /// Subclasses call this after changing a setting so that the owning keyframe is told about
        /// the change.
        /// </summary>
        protected void OnPropertyChanged()
        {
            m_keyframe.NotifyPropertyChange();
        }


        public virtual bool IsUsingColor(CNamedColor color)
        {
			return false;
		}


		/// <summary>
		/// Writes only an empty element named after m_nodeName and appends it to parentElement.
		/// Overrides can add their attributes to the returned element.
		/// </summary>
		public virtual XmlElement Save(XmlElement parentElement)
        {
			XmlElement childElement = parentElement.OwnerDocument.CreateElement(m_nodeName);
            parentElement.AppendChild(childElement);
            return childElement;
        }


        /// <summary>
        /// The element name picks the subclass. An unknown name returns null, so callers must
        /// handle a missing brush.
        /// </summary>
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


        /// <summary>
        /// Dispatches on Type, so a brush whose m_nodeName is not one of the three names yields
        /// null, just as a null source does.
        /// </summary>
        public static CImageBrush CreateBrush(CImageBrush sourceBrush)
        {
            if (sourceBrush == null)
                return null;

            switch (sourceBrush.Type)
            {
                case "SolidBrush":
                    return new CSolidImageBrush(sourceBrush as CSolidImageBrush);

                case "TextureBrush":
                    return new CTextureImageBrush(sourceBrush as CTextureImageBrush);

				case "LinearGradientBrush":
					return new CLinearGradientImageBrush(sourceBrush as CLinearGradientImageBrush);
			}

            return null;
        }
    }
}
