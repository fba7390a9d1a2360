using System;
using System.Drawing;
using System.ComponentModel;
using System.Xml;
using System.Windows.Forms;

namespace GUIEditor.GUI
{
	/// <summary>
	/// CGridView
	/// </summary>
	internal class CGridView:CControl
	{
		private int m_itemHeight;

		/// <summary>
		/// Gets or sets the height of the item.
		/// </summary>
		/// <value>The height of the item.</value>
		[Category("CGridView")]
		public int ItemHeight
		{
			get{return m_itemHeight;}
			set{m_itemHeight=value;}
		}

		private bool m_bScrollbarEnabled;

		private CStyle m_itemStyle;
		private CStyle m_selectedItemStyle;
		private CStyle m_doubleClickItemStyle;

		/// <summary>
		/// Gets or sets the item style.
		/// </summary>
		/// <value>The item style.</value>
		[Category("CGridView")]
		[Editor(typeof(PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CStyle ItemStyle
		{
			get{return m_itemStyle;}
			set{m_itemStyle=value;}
		}

		/// <summary>
		/// Gets or sets the selected item style.
		/// </summary>
		/// <value>The selected item style.</value>
		[Category("CGridView")]
		[Editor(typeof(PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CStyle SelectedItemStyle
		{
			get{return m_selectedItemStyle;}
			set{m_selectedItemStyle=value;}
		}

		/// <summary>
		/// Gets or sets the double click item style.
		/// </summary>
		/// <value>The double click item style.</value>
		[Category("CGridView")]
		[Editor(typeof(PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CStyle DoubleClickItemStyle
		{
			get{return m_doubleClickItemStyle;}
			set{m_doubleClickItemStyle=value;}
		}

		private CStyle m_scrollbarStyle;

		/// <summary>
		/// Gets or sets the scroll bar style.
		/// </summary>
		/// <value>The scroll bar style.</value>
		[Category("CGridView")]
		public CStyle ScrollbarStyle
		{
			get{return m_scrollbarStyle;}
			set{m_scrollbarStyle=value;}
		}
		private int m_scrollbarWidth;

		/// <summary>
		/// Gets or sets the width of the scroll bar.
		/// </summary>
		/// <value>The width of the scroll bar.</value>
		[Category("CGridView")]
		public int ScrollbarWidth
		{
			get{return m_scrollbarWidth;}
			set{m_scrollbarWidth=value;}
		}
		private int m_scrollbarSpacing;

		/// <summary>
		/// Gets or sets the scroll bar spacing.
		/// </summary>
		/// <value>The scroll bar spacing.</value>
		[Category("CGridView")]
		public int ScrollbarSpacing
		{
			get{return m_scrollbarSpacing;}
			set{m_scrollbarSpacing=value;}
		}			

		private int m_headerHeight;

		/// <summary>
		/// Gets or sets the height of the header.
		/// </summary>
		/// <value>The height of the header.</value>
		[Category("CGridView")]
		public int HeaderHeight
		{
			get{return m_headerHeight;}
			set{m_headerHeight=value;}
		}

		private int m_columnSpacing;

		/// <summary>
		/// Gets or sets the column spacing.
		/// </summary>
		/// <value>The column spacing.</value>
		[Category("CGridView")]
		public int ColumnSpacing
		{
			get{return m_columnSpacing;}
			set{m_columnSpacing=value;}
		}

		private bool m_showHeader;

		/// <summary>
		/// Gets or sets a value indicating whether [show header].
		/// </summary>
		/// <value><c>true</c> if [show header]; otherwise, <c>false</c>.</value>
		[Category("CGridView")]
		public bool ShowHeader
		{
			get{return m_showHeader;}
			set{m_showHeader=value;}
		}

		private CStyle m_headerStyle;

		/// <summary>
		/// Gets or sets the header style.
		/// </summary>
		/// <value>The header style.</value>
		[Category("CGridView")]
		[Editor(typeof(PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CStyle HeaderStyle
		{
			get{return m_headerStyle;}
			set{m_headerStyle=value;}
		}

		/// <summary>
		/// Gets the columns.
		/// </summary>
		/// <value>The columns.</value>
		public System.Collections.Generic.List<CGridColumn> Columns
		{
			get{return m_columns;}
		}


		private Rectangle m_itemsRect=Rectangle.Empty;
		private Rectangle m_scrollBarRect=Rectangle.Empty;
		private Rectangle m_scrollButtonRect=Rectangle.Empty;
		System.Collections.Generic.List<CGridColumn> m_columns = new System.Collections.Generic.List<CGridColumn>();

		/// <summary>
		/// Initializes a new instance of the <see cref="CGridView"/> class.
		/// </summary>
		public CGridView()
		{
			m_nodeName="CGridView";
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CGridView"/> class.
		/// </summary>
		/// <param name="skin">The skin.</param>
		/// <param name="parent">The parent.</param>
		public CGridView(CSkin skin, CLayout layout, CDialog dialog, CView parent) : base(skin, layout, dialog, "CGridView", parent)
		{
			// Draw needs these styles: a new grid takes the skin's "Grid" style, added when missing.
			m_itemStyle = m_selectedItemStyle = m_doubleClickItemStyle = m_scrollbarStyle = skin.GetStyle("Grid", true);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CGridView"/> class.
		/// </summary>
		/// <param name="skin">The skin.</param>
		/// <param name="node">The node.</param>
		/// <param name="parent">The parent.</param>
		public CGridView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent) : base(skin, layout, dialog, node, parent)
		{
			if (node.Attributes["itemHeight"]!=null)
			{
				m_itemHeight=System.Convert.ToInt32(node.Attributes["itemHeight"].Value);
			}
			if (node.Attributes["itemStyle"]!=null)
			{
				m_itemStyle=m_skin.GetStyle(node.Attributes["itemStyle"].Value);
			}
			if (node.Attributes["selectedItemStyle"]!=null)
			{
				m_selectedItemStyle=m_skin.GetStyle(node.Attributes["selectedItemStyle"].Value);
			}
			if (node.Attributes["doubleClickItemStyle"]!=null)
			{
				m_doubleClickItemStyle=m_skin.GetStyle(node.Attributes["doubleClickItemStyle"].Value);
			}
			if (node.Attributes["scrollBarStyle"]!=null)
			{
				m_scrollbarStyle=m_skin.GetStyle(node.Attributes["scrollBarStyle"].Value);
			}
			if (node.Attributes["headerStyle"]!=null)
			{
				m_headerStyle=m_skin.GetStyle(node.Attributes["headerStyle"].Value);
			}
			if (node.Attributes["headerHeight"]!=null)
			{
				m_headerHeight=System.Convert.ToInt32(node.Attributes["headerHeight"].Value);
			}
			if (node.Attributes["scrollBarWidth"]!=null)
			{
				m_scrollbarWidth=System.Convert.ToInt32(node.Attributes["scrollBarWidth"].Value);
			}
			if (node.Attributes["scrollBarSpacing"]!=null)
			{
				m_scrollbarSpacing=System.Convert.ToInt32(node.Attributes["scrollBarSpacing"].Value);
			}
			if (node.Attributes["showHeader"]!=null)
			{
				m_showHeader=System.Convert.ToBoolean(node.Attributes["showHeader"].Value);
			}
			if (node.Attributes["columnSpacing"]!=null)
			{
				m_columnSpacing=System.Convert.ToInt32(node.Attributes["columnSpacing"].Value);
			}

			// Columns are read only when "Columns" is the node's sole child. Any other child
			// layout loads with no columns.
			if (node.ChildNodes.Count==1 && node.ChildNodes[0].Name=="Columns")
			{
				XmlNode columnsNode=node.ChildNodes[0];

				foreach (XmlNode columnNode in columnsNode.ChildNodes)
				{
					CGridColumn column=new CGridColumn(columnNode);
					m_columns.Add(column);
				}				
			}
		}

		/// <summary>
		/// Saves the specified parent element.
		/// </summary>
		/// <param name="parentElement">The parent element.</param>
		/// <returns></returns>
		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement element=base.Save (parentElement);

			// itemHeight is set again further down with the same value, so this write has no
			// effect on the output.
			element.SetAttribute("itemHeight",m_itemHeight.ToString());
			if (m_itemStyle!=null)
			{
				element.SetAttribute("itemStyle", m_itemStyle.Name);
			}
			if (m_selectedItemStyle!=null)
			{
				element.SetAttribute("selectedItemStyle", m_selectedItemStyle.Name);
			}
			if (m_doubleClickItemStyle!=null)
			{
				element.SetAttribute("doubleClickItemStyle", m_doubleClickItemStyle.Name);
			}
			if (m_scrollbarStyle!=null)
			{
				element.SetAttribute("scrollBarStyle", m_scrollbarStyle.Name);
			}
			if (m_headerStyle!=null)
			{
				element.SetAttribute("headerStyle", m_headerStyle.Name);
			}
			element.SetAttribute("itemHeight",m_itemHeight.ToString());
			element.SetAttribute("headerHeight",m_headerHeight.ToString());
			element.SetAttribute("scrollBarWidth",m_scrollbarWidth.ToString());
			element.SetAttribute("scrollBarSpacing",m_scrollbarSpacing.ToString());
			element.SetAttribute("columnSpacing",m_columnSpacing.ToString());
			element.SetAttribute("showHeader",m_showHeader.ToString());

			// The Columns element is always written, even when the list is empty, so loading it
			// back yields zero columns instead of skipping the element.
			XmlElement columnsNode=element.OwnerDocument.CreateElement("Columns");
			element.AppendChild(columnsNode);

			for (int i=0;i<m_columns.Count;i++)
			{
				m_columns[i].Save(columnsNode);
			}

			return element;			
		}

		/// <summary>
		/// Draw the control.
		/// </summary>
		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			Rectangle r=Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom);
			// Draw needs the item, selected, double-click and scrollbar styles to be set. A skin
			// loaded without any one of them throws here or in the row drawing.
			g.FillRectangle(new SolidBrush(m_itemStyle.BackColor), r);
			// The scrollbar is always enabled, so the non-scrollbar branches below never run.
			m_bScrollbarEnabled=true;

			// The scrollbar sits flush with the right edge, with spacing kept at the top, the
			// bottom and the inner side. For example, width 16 and spacing 2 on a right edge of
			// 200 give a bar from 184 to 198.
			m_scrollBarRect=Rectangle.FromLTRB(r.Right-m_scrollbarWidth,r.Top+m_scrollbarSpacing,r.Right-m_scrollbarSpacing, r.Bottom-m_scrollbarSpacing);
			m_itemsRect=r;

			if (m_bScrollbarEnabled)
			{
				// Inflate with a negative width shrinks both sides, so the rows lose the scrollbar
				// width on the left and on the right.
				m_itemsRect.Inflate(-m_scrollBarRect.Width,0);
			}

			if (m_showHeader)
			{
				// Offset moves the rows down without shortening them, so the row area extends
				// headerHeight past the bottom of the control.
				m_itemsRect.Offset(0,m_headerHeight);
			}

			int requiredWidth=0;
			int collumnsWithoutSize=0;
			int calculatedSize=0;
			int[] widths=new int[m_columns.Count];
			for (int i=0;i<m_columns.Count;i++)
			{
				widths[i]=m_columns[i].Width;
				requiredWidth+=m_columns[i].Width;
				// Spacing is counted only between columns, never after the last one.
				if (i<m_columns.Count-1)
				{
					requiredWidth+=m_columnSpacing;
				}
				if (m_columns[i].Width==0)
				{
					collumnsWithoutSize++;
				}
			}

			if (collumnsWithoutSize>0)
			{
				//calc rest of size
				if (m_bScrollbarEnabled)
				{
					// Free space is shared evenly among zero-width columns, and integer division
					// drops the remainder. For example, a 300 wide control with a 16 bar, 100
					// fixed and two auto columns gives (300-16-100)/2 = 92 each.
					calculatedSize=(r.Width-m_scrollBarRect.Width-requiredWidth)/collumnsWithoutSize;
				}
				else
				{
					calculatedSize=(r.Width-requiredWidth)/collumnsWithoutSize;
				}

				for (int i=0;i<m_columns.Count;i++)
				{
					if (m_columns[i].Width==0)
					{
						// The computed width is used for this draw only; the column stays auto-size.
						widths[i]=calculatedSize;
					}
				}
			}

			int x=r.Left;
			for (int i=0;i<m_columns.Count;i++)
			{
				// Column rectangles span only the header band. The sample rows below reuse their
				// left and right edges.
				m_columns[i].columnRect=Rectangle.FromLTRB(x,r.Top,x+widths[i],r.Top+m_headerHeight);
				x+=(widths[i]+m_columnSpacing);
			}

			if (m_showHeader)
			{
				for (int i=0;i<m_columns.Count;i++)
				{
					CStyle.DrawStringUsingStyle(g,m_columns[i].columnRect, m_columns[i].Text, m_headerStyle);
				}
			}

			if (m_bScrollbarEnabled)
			{
				//draw scrollbar
				g.FillRectangle(new SolidBrush(m_scrollbarStyle.BackColor), m_scrollBarRect);
				if (!m_scrollbarStyle.FrameColor.Equals(Color.Empty))
				{
					Point[] points={new Point(m_scrollBarRect.Left,m_scrollBarRect.Bottom),
						new Point(m_scrollBarRect.Left,m_scrollBarRect.Top),
						new Point(m_scrollBarRect.Right,m_scrollBarRect.Top),
						new Point(m_scrollBarRect.Right,m_scrollBarRect.Bottom),
						new Point(m_scrollBarRect.Left,m_scrollBarRect.Bottom)
													};
					g.DrawLines(new Pen(new SolidBrush(m_scrollbarStyle.FrameColor)), points);
				}
				// The scroll thumb is a fixed 10 pixels tall at the top of the bar, inset by 1
				// pixel on each side.
				m_scrollButtonRect=Rectangle.FromLTRB(m_scrollBarRect.Left+1, m_scrollBarRect.Top+1, m_scrollBarRect.Right-1, m_scrollBarRect.Top+1+10);
				g.FillRectangle(new SolidBrush(m_scrollbarStyle.ForeColor), m_scrollButtonRect);
			}


			for (int i=0;i<m_columns.Count;i++)
			{
				// Rows are drawn at itemHeight steps from the top of the row area: item, then
				// selected, then double-clicked.
				Rectangle item1=Rectangle.FromLTRB(m_columns[i].columnRect.Left, m_itemsRect.Top             , m_columns[i].columnRect.Right, m_itemsRect.Top+m_itemHeight);
				CStyle.DrawStringUsingStyle(g,item1, "item", m_itemStyle);
			}

			for (int i=0;i<m_columns.Count;i++)
			{
				Rectangle item2=Rectangle.FromLTRB(m_columns[i].columnRect.Left, m_itemsRect.Top+m_itemHeight  , m_columns[i].columnRect.Right, m_itemsRect.Top+2*m_itemHeight);
				CStyle.DrawStringUsingStyle(g,item2, "clicked", m_selectedItemStyle);
			}

			for (int i=0;i<m_columns.Count;i++)
			{
				Rectangle item3=Rectangle.FromLTRB(m_columns[i].columnRect.Left, m_itemsRect.Top+2*m_itemHeight, m_columns[i].columnRect.Right, m_itemsRect.Top+3*m_itemHeight);
				CStyle.DrawStringUsingStyle(g,item3, "double clicked", m_doubleClickItemStyle);
			}

			base.DrawBorderAroundControl(parentLeft, parentTop, g);
		}
	}
}
