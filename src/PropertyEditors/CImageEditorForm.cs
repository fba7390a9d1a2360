using System;
using System.Drawing;
using GUIEditor.GUI;

namespace GUIEditor.PropertyEditors
{
	/// <summary>
	/// Lists the skin's images, shows the selected one in the grid and previews its first frame.
	/// Without a Skin the global skin is listed.
	/// </summary>
	public class CImageEditorForm : CListEditorForm
	{
		private CSkin m_skin = null;

		public CImageEditorForm()
		{
			Text = "Skin Images";
		}

		public CSkin Skin
		{
			get { return m_skin; }
			set
			{
				m_skin = value;
				m_list.Items.Clear();
				foreach (CImage image in m_skin.Images)
				{
					m_list.Items.Add(image);
				}
			}
		}

		/// <summary>
		/// The listed image that is selected; an image that is not listed selects nothing.
		/// </summary>
		public CImage SelectedImage
		{
			get { return m_list.SelectedItem as CImage; }
			set
			{
				if (m_skin == null)
					Skin = CSkin.GlobalSkin;
				m_list.SelectedItem = value;
			}
		}

		protected override void DrawPreview(Graphics g, object item)
		{
			CImage image = (CImage)item;
			// A rendered image is drawn again from its layers, which the grid may have changed.
			if (image is CRenderedImage)
				((CRenderedImage)image).RenderImage();
			Rectangle frame = new Rectangle(0, 0, image.Image.Width, image.SingleImageHeight);
			g.DrawImage(image.Image, new Rectangle(16, 16, frame.Width, frame.Height), frame, GraphicsUnit.Pixel);
		}
	}
}
