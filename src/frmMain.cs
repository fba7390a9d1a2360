/*
 * Lets the user edit a skin's nested views: it loads every skin folder into a list and a dropdown,
 * shows the chosen skin's view tree in a TreeView, and draws the skin's frame into a bitmap shown
 * in pictureBox1. Selection is held in m_selectedControls and is shared by the tree, the property
 * grid and the mouse and keyboard handlers. Mouse handlers hit-test on hover, capture start
 * rectangles on press, move or resize on drag and commit the selection on release. Toolbar
 * commands (align, size, spacing, copy, paste, delete, add) change the selected views and then
 * redraw; structural changes rebuild the tree with LoadControlTree.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Drawing;
using GUIEditor.GUI;
using System.IO;
using System.Drawing.Imaging;

namespace GUIEditor
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Holds references to the copied views, not copies; cloning happens only at paste time, so
        /// edits made to the originals before pasting show up in the pasted views.
        /// </summary>
        List <CView> m_clipboard = new List<CView>();
        /// <summary>
        /// Start rectangles of the selected views, index for index with m_selectedControls;
        /// MoveSelectedControls offsets from these, so the list must be rebuilt whenever the
        /// selection or positions change before a move.
        /// </summary>
        List <Rectangle> m_selectedControlsInitialRect = new List<Rectangle>();
        /// <summary>
        /// Frame size used for the current bitmap; both start at 0, so the first redraw of a frame
        /// with a non-zero size creates the bitmap.
        /// </summary>
        int m_lastFrameHeight;
        int m_lastFrameWidth;
        /// <summary>
        /// Area being dragged out while Shift is held, in picture box coordinates; Paint draws it
        /// and MouseUp selects the views inside it.
        /// </summary>
        Rectangle m_mouseRect = Rectangle.Empty;
        /// <summary>
        /// True while Ctrl is held; makes selection clicks toggle membership instead of replacing
        /// the selection.
        /// </summary>
        bool m_bSelectMultiple;
        /// <summary>
        /// Target the frame is drawn into; pictureBox1 displays it, and it is replaced only when
        /// the frame size changes.
        /// </summary>
        Bitmap m_interfaceBitmap;
        /// <summary>
        /// Pointer position at MouseDown; drag deltas are measured from here, not from the previous
        /// move event.
        /// </summary>
        Point m_currentControlInitialMouse;
        /// <summary>
        /// Switches MouseMove between hover mode (hit-test and cursor) and drag mode (move, resize
        /// or area selection).
        /// </summary>
        bool m_bMouseDown;
        /// <summary>
        /// Set only when Shift is pressed while a single container is selected, so the area drag
        /// always has a container whose children it can match.
        /// </summary>
        bool m_bShiftDown;

        /// <summary>
        /// Index 0 is the reference for align and size commands, the container for Shift area
        /// selection and the view that SyncSelectedControlWithTree looks for.
        /// </summary>
        List<CView> m_selectedControls = new List<CView>();
        /// <summary>
        /// Kept in the same order as ddSkins.Items, so a dropdown index selects the matching skin
        /// here.
        /// </summary>
        List<CSkin> m_skins = new List<CSkin>();
        CSkin m_currentSkin;
        /// <summary>
        /// View found by the last hover hit-test; the hit-test is skipped while the button is down,
        /// so this stays fixed for a whole drag.
        /// </summary>
        CView m_currentControl;

        string m_rootPath;

        /// <summary>
        /// InitializeComponent must run first because LoadSkins fills ddSkins and selecting a skin
        /// loads the tree and property grid.
        /// </summary>
        public frmMain()
        {
            InitializeComponent();

            LoadSkins();
        }

        /// <summary>
        /// Rebuilds the whole tree from the current skin, so nodes always mirror the view hierarchy
        /// after adds, pastes and deletes.
        /// </summary>
        private void LoadControlTree()
        {
            treeView1.Nodes.Clear();
            // The root node stands for the skin's frame; each node's Tag holds its view, and tree
            // selection maps back to views through it.
            TreeNode n = treeView1.Nodes.Add(m_currentSkin.Frame.ToString());
            n.Tag = m_currentSkin.Frame;
            LoadControls( n );

            RedrawInterface();
        }

        /// <summary>
        /// Recreates the bitmap only when the frame's width or height no longer matches the last
        /// one, so property edits that leave the size alone reuse it.
        /// </summary>
        private void UpdateInterfaceBitmap()
        {
            if (m_lastFrameWidth != m_currentSkin.Frame.Width || m_lastFrameHeight != m_currentSkin.Frame.Height)
            {
                m_lastFrameHeight = m_currentSkin.Frame.Height;
                m_lastFrameWidth = m_currentSkin.Frame.Width;
                m_interfaceBitmap = new Bitmap(m_currentSkin.Frame.Width, m_currentSkin.Frame.Height, PixelFormat.Format32bppArgb);
                // With SizeMode AutoSize the picture box takes the bitmap's size, so a resized
                // frame also resizes the editing area.
                pictureBox1.Image = m_interfaceBitmap;
            }
        }

        /// <summary>
        /// Adds a node for each child of the container in the parent node's Tag, in Views order,
        /// recursing into children that report isContainer; treeView1_AfterSelect relies on this
        /// order to map node positions to multiview indices.
        /// </summary>
        private void LoadControls(TreeNode parentNode)
        {
            // Called only with the root frame node or nodes whose view passed isContainer, so the
            // cast expects a container.
            CViewContainer c = (CViewContainer)parentNode.Tag;
            for (int i = 0; i < c.Views.Count; i++)
            {
                TreeNode n = parentNode.Nodes.Add(c.Views[i].ToString());
                n.Tag = c.Views[i];

                if (c.Views[i].isContainer())
                {
                    LoadControls(n);
                }
            }
        }

        /// <summary>
        /// Skins live in subfolders of Resources/Skins under the startup path; only a folder
        /// holding interface.xml is loaded.
        /// </summary>
        private void LoadSkins()
        {
            m_rootPath = Application.StartupPath + CSkin.DIRECTORY_SEPARATOR + "Resources" + CSkin.DIRECTORY_SEPARATOR + "Skins";
            string[] directories = Directory.GetDirectories(m_rootPath);
            for (int i = 0; i < directories.Length; i++)
            {
                if (File.Exists(directories[i] + CSkin.DIRECTORY_SEPARATOR + "interface.xml"))
                {
                    CSkin s = new CSkin();
                    s.Load(directories[i]);
                    // The skin goes into m_skins and ddSkins together so their indices stay
                    // aligned.
                    m_skins.Add(s);

                    ddSkins.Items.Add(s);
                }
            }

            // Setting the index raises SelectedIndexChanged, which loads the first skin's tree,
            // bitmap and properties.
            ddSkins.SelectedIndex = 0;
        }

        private void ddSkins_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Removing the selected skin from the list leaves no selection until one is chosen.
            if (ddSkins.SelectedIndex < 0)
                return;
            // Relies on m_skins and ddSkins.Items having the same order.
            m_currentSkin = m_skins[ddSkins.SelectedIndex];
            // The property editors pick colours, fonts and images from the global skin.
            CSkin.GlobalSkin = m_currentSkin;

            LoadControlTree();

            // Shows the skin's own properties until a view is selected.
            propertyGrid1.SelectedObject = m_currentSkin;
        }

        private void frmMain_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// PictureBox paints its Image before raising Paint, so the translucent white area is drawn
        /// on top of the interface.
        /// </summary>
        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            // Draw the shift-selection area.
            if (m_bShiftDown)
            {
                SolidBrush b = new SolidBrush(Color.FromArgb(64, Color.White));
                e.Graphics.FillRectangle(b, m_mouseRect);
            }
        }

        /// <summary>
        /// Focusing the skin dropdown switches the property grid back to the skin's settings.
        /// </summary>
        private void toolStripDropDownButton1_GotFocus(object sender, EventArgs e)
        {
            propertyGrid1.SelectedObject = m_currentSkin;
            propertyGrid1.Refresh();
        }

        private void toolStripDropDownButton1_Click(object sender, EventArgs e)
        {
            m_currentSkin = m_skins[ddSkins.SelectedIndex];
        }

        /// <summary>
        /// Keeps the tree, menus and interface in step with the node just selected.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            SelectControl( e.Node.Tag as CView, m_bSelectMultiple );

            // AddControl reads the selected node's Tag as the new view's parent, so New is offered
            // only for containers.
            toolStripNewControl.Enabled = e.Node.Tag is CViewContainer;

            // Paste needs a container to paste into and something copied.
            pasteToolStripMenuItem.Enabled = (e.Node.Tag is CViewContainer && m_clipboard.Count > 0);

            //if the selected control is a microview
            if (e.Node.Tag is CViewContainer && e.Node.Parent != null && e.Node.Parent.Tag is CMultiView) 
            {
                //read the microview and concern only for current control
                TreeNode parentnode = e.Node.Parent;
                CMultiView mview = parentnode.Tag as CMultiView;

                for (int i = 0; i < parentnode.Nodes.Count; i++)
                {
                    if (parentnode.Nodes[i].Equals(e.Node))
                    {
                        // The node's position among its siblings equals the view's position in the
                        // multiview's Views, because LoadControls and AddControl add nodes in
                        // Views order; setting Index makes the chosen page the one that is drawn.
                        mview.Index = i;
                        RedrawInterface();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Draws the whole frame from the origin into the bitmap, then Invalidate makes the picture
        /// box repaint with the new pixels and any selection overlay.
        /// </summary>
        private void RedrawInterface()
        {
            UpdateInterfaceBitmap();

            m_currentSkin.Frame.Draw(0, 0, Graphics.FromImage(m_interfaceBitmap), 1);
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// Any edit in the grid can change how views look, so the frame is redrawn after every
        /// change.
        /// </summary>
        private void propertyGrid1_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            RedrawInterface();
        }

        /// <summary>
        /// Hovering hit-tests and sets cursor and tooltip; dragging resizes the selection area, or
        /// moves or resizes the selected views.
        /// </summary>
        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            if (!m_bMouseDown)
            {
                // The view under the pointer is remembered for MouseDown and MouseUp, which use it
                // without testing again.
                m_currentControl = m_currentSkin.Frame.HitTest(e.X, e.Y);

                // Sync the tooltip.
                if (m_currentControl != null && m_currentSkin.Frame.ToolTipControl != null)
                {                    
                    // A control's tooltip follows its parameter; other views have their own title
                    // and text copied in, and the parameter is cleared so the control's one does
                    // not linger.
                    if (m_currentControl is CControl)
                    {
                        m_currentSkin.Frame.ToolTipControl.CurrentParameter = ((CControl)m_currentControl).Parameter;
                    }
                    else
                    {
                        m_currentSkin.Frame.ToolTipControl.CurrentParameter = null;
                        m_currentSkin.Frame.ToolTipControl.TooltipText = m_currentControl.TooltipText;
                        m_currentSkin.Frame.ToolTipControl.TooltipTitle = m_currentControl.TooltipTitle;
                    }
                    // The cursor shape shows which edge or corner a drag would move: left or right
                    // gives a horizontal arrow, up or down a vertical one, and the corners the
                    // matching diagonal.
                    switch (m_currentControl.ResizeDirection)
                    {
                        case ResizeDirectionEnum.ResizeLeft:
                        case ResizeDirectionEnum.ResizeRight:
                            this.Cursor = Cursors.SizeWE;
                            break;
                        case ResizeDirectionEnum.ResizeUp:
                        case ResizeDirectionEnum.ResizeDown:
                            this.Cursor = Cursors.SizeNS;
                            break;
                        case ResizeDirectionEnum.ResizeDownLeft:
                        case ResizeDirectionEnum.ResizeUpRight:
                            this.Cursor = Cursors.SizeNESW;
                            break;
                        case ResizeDirectionEnum.ResizeUpLeft:
                        case ResizeDirectionEnum.ResizeDownRight:
                            this.Cursor = Cursors.SizeNWSE;
                            break;
                        default:
                            this.Cursor = Cursors.Default;
                            break;
                    }
                }
                else
                {
                    this.Cursor = Cursors.Default;
                }
            }
            else
            {
                if (m_bShiftDown) // Update the selection rectangle size.
                {
                    // Only width and height change, so the corner set at MouseDown stays fixed;
                    // the rectangle grows from there to the pointer.
                    m_mouseRect.Width = e.X - m_mouseRect.Left;
                    m_mouseRect.Height = e.Y - m_mouseRect.Top;
                    pictureBox1.Invalidate();
                }
                else // Move the selected controls.
                {
                    // Deltas are taken from the press position and applied to the saved start
                    // rectangles, so each move sets an absolute offset and small events never add
                    // up to drift.
                    int dx = e.X - m_currentControlInitialMouse.X;
                    int dy = e.Y - m_currentControlInitialMouse.Y;
                    MoveSelectedControls(dx, dy);
                }                    
            }
        }

        /// <summary>
        /// Starts either an area selection or a move or resize of the views already selected.
        /// </summary>
        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            m_bMouseDown = true;
            // Focus is needed so the picture box receives PreviewKeyDown for arrow nudges, Delete,
            // copy and paste.
            pictureBox1.Focus();

            // A 1 by 1 rectangle at the pointer gives MouseMove a corner to grow from.
            if (m_bShiftDown) // Select a range of controls.
            {
                // Initialize the selection rectangle.
                m_mouseRect = Rectangle.FromLTRB(e.X, e.Y, e.X + 1, e.Y + 1);
            }
            else if (m_currentControl != null)
            {
                // Whether a press on this view is a resize is decided from the ResizeDirection
                // found during the last hover.
                if (m_currentControl.ResizeDirection != ResizeDirectionEnum.ResizeNone)
                {
                    m_currentControl.Resizing = true;
                }
                else
                {
                    m_currentControl.Resizing = false;
                }

                // Initialize the positions of the controls.
                m_currentControlInitialMouse.X = e.X;
                m_currentControlInitialMouse.Y = e.Y;

                // The start rectangles are captured for the current selection; the view under the
                // pointer joins the selection only on MouseUp, so a drag moves the views selected
                // before the press.
                m_selectedControlsInitialRect.Clear();
                for (int i = 0; i < m_selectedControls.Count; i++)
                {
                    m_selectedControlsInitialRect.Add(Rectangle.FromLTRB(m_selectedControls[i].Left, 
                        m_selectedControls[i].Top, m_selectedControls[i].Right, m_selectedControls[i].Bottom));
                }
            }
        }

        /// <summary>
        /// Ends a drag: either commits the area selection or selects the view under the pointer and
        /// syncs the tree.
        /// </summary>
        private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            m_bMouseDown = false;
            this.Cursor = Cursors.Default;

            if (m_bShiftDown) // Commit the shift-selection.
            {
                // The container is taken before ClearSelectedControls empties the list; KeyDown
                // guarantees that index 0 is a container while Shift mode is on.
                CViewContainer c = m_selectedControls[0] as CViewContainer;
                // Clearing the flag first stops Paint from drawing the selection area again.
                m_bShiftDown = false;

                ClearSelectedControls();

                foreach (CView v in c.Views)                    
                {
                    int y1 = v.OffsetTop;
                    int x1 = v.OffsetLeft;
                    // Rectangle.Contains requires the whole child rectangle to lie inside the
                    // area; a child only partly inside is not selected.
                    Rectangle r = Rectangle.FromLTRB(x1, y1, x1 + v.Width, y1 + v.Height);
                    if (m_mouseRect.Contains(r))
                    {
                        // Multi-select adds each matching child without clearing the earlier
                        // matches.
                        this.SelectControl(v, true);
                    }
                }
            }
            else
            {
                // With Ctrl held this toggles the view's membership; otherwise it replaces the
                // selection.
                SelectControl(m_currentControl, m_bSelectMultiple);
                // Setting the tree's selected node raises AfterSelect as well, which with Ctrl held
                // would add or remove the first selected view once more.
                if (!m_bSelectMultiple)
                    SyncSelectedControlWithTree(treeView1.Nodes[0]);

                for (int i = 0; i < m_selectedControls.Count; i++)
                {
                    // Resizing is cleared on every selected view so the next press starts in move
                    // mode unless a new edge is hit.
                    m_selectedControls[i].Resizing = false;
                }

                RedrawInterface();
            }
        }

        /// <summary>
        /// Clears the Selected and Resizing flags before emptying the list so no view is still
        /// drawn or treated as selected.
        /// </summary>
        private void ClearSelectedControls()
        {
            for (int i = 0; i < m_selectedControls.Count; i++)
            {
                m_selectedControls[i].Selected = false;
                m_selectedControls[i].Resizing = false;
            }

            m_selectedControls.Clear();
        }

        /// <summary>
        /// Shared by the tree, mouse and AddControl; each call shows the given view in the property
        /// grid and redraws.
        /// </summary>
        public void SelectControl(CView control, bool multiSelect)
        {
            if (control == null) // No control was selected.
            {
                return;
            }

            // In multi-select mode the grid still shows only the last clicked view, even when that
            // click removed it from the selection.
            propertyGrid1.SelectedObject = control;

            // Manage the selection list.
            if (!multiSelect)
            {
                propertyGrid1.Text = control.ToString() + " Properties";
                ClearSelectedControls();
                m_selectedControls.Add(control);
                control.Selected = true;
                // Paste is offered only when the single selected view is a container and something
                // has been copied.
                pasteToolStripMenuItem.Enabled = (m_clipboard.Count > 0 && control is CViewContainer);
            }
            else
            {
                // A second Ctrl-click on a view removes it, so multi-select toggles.
                if (m_selectedControls.Contains(control))
                {
                    control.Selected = false;
                    m_selectedControls.Remove(control);
                }
                else
                {
                    control.Selected = true;
                    m_selectedControls.Add(control);
                }
            }
            RedrawInterface();
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            
            
        }

        /// <summary>
        /// Moves all the selected controls appropriately, given a click - drag movement or a resize.
        /// </summary>
        private void MoveSelectedControls(int dx, int dy)
        {
            // Every selected view is moved or resized by the same deltas, using the resize
            // direction of the view that was hit, and each is rebuilt from its own start
            // rectangle. For example a start Right of 60, ResizeRight and dx of 7 give Right 67
            // with Left unchanged.
            for (int i = 0; i < m_selectedControls.Count; i++)
            {
                switch( m_currentControl.ResizeDirection )
                {
                    case ResizeDirectionEnum.ResizeNone:
                        // In move mode all four edges shift together, so size is kept; the resize
                        // cases change only the edges named by the direction.
                        m_selectedControls[i].Left = (short)(m_selectedControlsInitialRect[i].Left + dx);
                        m_selectedControls[i].Right = (short)(m_selectedControlsInitialRect[i].Right + dx);
                        m_selectedControls[i].Top = (short)(m_selectedControlsInitialRect[i].Top + dy);
                        m_selectedControls[i].Bottom = (short)(m_selectedControlsInitialRect[i].Bottom + dy);
                        break;
                    case ResizeDirectionEnum.ResizeLeft:
                        m_selectedControls[i].Left = (short)(m_selectedControlsInitialRect[i].Left + dx);
                        break;
                    case ResizeDirectionEnum.ResizeRight:
                        m_selectedControls[i].Right = (short)(m_selectedControlsInitialRect[i].Right + dx);
                        break;
                    case ResizeDirectionEnum.ResizeUp:
                        m_selectedControls[i].Top = (short)(m_selectedControlsInitialRect[i].Top + dy);
                        break;
                    case ResizeDirectionEnum.ResizeDown:
                        m_selectedControls[i].Bottom = (short)(m_selectedControlsInitialRect[i].Bottom + dy);
                        break;
                    case ResizeDirectionEnum.ResizeUpLeft:
                        m_selectedControls[i].Top = (short)(m_selectedControlsInitialRect[i].Top + dy);
                        m_selectedControls[i].Left = (short)(m_selectedControlsInitialRect[i].Left + dx);
                        break;
                    case ResizeDirectionEnum.ResizeUpRight:
                        m_selectedControls[i].Top = (short)(m_selectedControlsInitialRect[i].Top + dy);
                        m_selectedControls[i].Right = (short)(m_selectedControlsInitialRect[i].Right + dx);
                        break;
                    case ResizeDirectionEnum.ResizeDownLeft:
                        m_selectedControls[i].Bottom = (short)(m_selectedControlsInitialRect[i].Bottom + dy);
                        m_selectedControls[i].Left = (short)(m_selectedControlsInitialRect[i].Left + dx);
                        break;
                    case ResizeDirectionEnum.ResizeDownRight:
                        m_selectedControls[i].Bottom = (short)(m_selectedControlsInitialRect[i].Bottom + dy);
                        m_selectedControls[i].Right = (short)(m_selectedControlsInitialRect[i].Right + dx);
                        break;
                }
                // Each view is told it moved after its edges are set.
                m_selectedControls[i].OnViewMoved();
            }

            RedrawInterface();
        }

        /// <summary>
        /// Arrow keys nudge by one pixel, Delete removes, and Ctrl+C or Ctrl+V copy or paste; none
        /// of this runs with an empty selection or during a mouse drag.
        /// </summary>
        private void pictureBox1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (m_selectedControls.Count > 0 && !m_bMouseDown)
            {
                int dx = 0;
                int dy = 0;
                bool deleteControls = false;
                bool copyControls = false;
                bool pasteControls = false;
                switch (e.KeyCode)
                {
                    case Keys.C:
                        // Modifiers must be exactly Control, so Ctrl+Shift+C does nothing.
                        if (e.Modifiers == Keys.Control)
                        {
                            copyControls = true;
                        }
                        break;

                    case Keys.V:
                        if (e.Modifiers == Keys.Control)
                        {
                            pasteControls = true;
                        }
                        break;

                    case Keys.Left:
                        dx = -1;
                        break;
                    case Keys.Right:
                        dx = 1;
                        break;
                    case Keys.Up:
                        dy = -1;
                        break;
                    case Keys.Down:
                        dy = 1;
                        break;
                    case Keys.Delete:
                        deleteControls = true;
                        break;
                }

                if (dx != 0 || dy != 0)
                {
                    // The start rectangles are rebuilt from current positions so
                    // MoveSelectedControls adds the single-pixel step to where each view is now.
                    // Move or resize still follows the ResizeDirection of m_currentControl.
                    m_selectedControlsInitialRect.Clear();
                    for (int i = 0; i < m_selectedControls.Count; i++)
                    {
                        m_selectedControlsInitialRect.Add(Rectangle.FromLTRB(m_selectedControls[i].Left,
                            m_selectedControls[i].Top, m_selectedControls[i].Right, m_selectedControls[i].Bottom));
                    }

                    MoveSelectedControls(dx, dy);
                    // Invalidating the grid shows the new coordinates of the view it displays.
                    propertyGrid1.Invalidate();
                }

                if (deleteControls)
                {
                    DeleteControls();
                }

                if (copyControls)
                {
                    CopyControls();
                }

                // The menu item's Enabled state carries the paste preconditions set by
                // SelectControl and treeView1_AfterSelect.
                if (pasteControls && pasteToolStripMenuItem.Enabled)
                {
                    PasteControls();
                }
                
            }     
        }

        /// <summary>
        /// KeyPreview is on, so the form sees these keys before the focused control.
        /// </summary>
        private void frmMain_KeyDown(object sender, KeyEventArgs e)
        {
            // Shift starts area selection only when exactly one container is selected, because the
            // area is matched against that container's children.
            if (e.KeyCode == Keys.ShiftKey && m_selectedControls.Count == 1 && m_selectedControls[0] is CViewContainer)
            {
                m_bShiftDown = true;
            }
            else if (e.KeyCode == Keys.ControlKey)
            {
                m_bSelectMultiple = true;
            }

        }

        /// <summary>
        /// Releasing any key clears both modes, not only Shift or Ctrl.
        /// </summary>
        private void frmMain_KeyUp(object sender, KeyEventArgs e)
        {
            m_bShiftDown = false;
            m_bSelectMultiple = false;
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            AlignLefts();
        }

        /// <summary>
        /// The first selected view is the reference; each later one gets its Left value.
        /// AlignRights, AlignTops and AlignBottoms do the same with their own edge.
        /// </summary>
        private void AlignLefts()
        {
            for (int i = 1; i < m_selectedControls.Count; i++)
            {
                m_selectedControls[i].Left = m_selectedControls[0].Left;
            }

            RedrawInterface();
        }

        private void AlignRights()
        {
            for (int i = 1; i < m_selectedControls.Count; i++)
            {
                m_selectedControls[i].Right = m_selectedControls[0].Right;
            }

            RedrawInterface();
        }

        private void AlignTops()
        {
            for (int i = 1; i < m_selectedControls.Count; i++)
            {
                m_selectedControls[i].Top = m_selectedControls[0].Top;
            }

            RedrawInterface();
        }

        private void AlignBottoms()
        {
            for (int i = 1; i < m_selectedControls.Count; i++)
            {
                m_selectedControls[i].Bottom = m_selectedControls[0].Bottom;
            }

            RedrawInterface();
        }

        /// <summary>
        /// Keeps each view's Top and sets Bottom from the reference height: a reference 30 high and
        /// a Top of 100 give Bottom 130.
        /// </summary>
        private void MakeHeightsEqual()
        {
            for (int i = 1; i < m_selectedControls.Count; i++)
            {
                m_selectedControls[i].Bottom = (short)(m_selectedControls[i].Top + m_selectedControls[0].Height);
            }

            RedrawInterface();
        }

        /// <summary>
        /// Keeps each view's Left and sets Right from the reference width.
        /// </summary>
        private void MakeWidthsEqual()
        {
            for (int i = 1; i < m_selectedControls.Count; i++)
            {
                m_selectedControls[i].Right = (short)(m_selectedControls[i].Left + m_selectedControls[0].Width);
            }

            RedrawInterface();
        }

        /// <summary>
        /// Applies both the width and height rules, with each view's top-left corner unchanged.
        /// </summary>
        private void MakeSizeEqual()
        {
            for (int i = 1; i < m_selectedControls.Count; i++)
            {
                m_selectedControls[i].Right = (short)(m_selectedControls[i].Left + m_selectedControls[0].Width);
                m_selectedControls[i].Bottom = (short)(m_selectedControls[i].Top + m_selectedControls[0].Height);
            }

            RedrawInterface();
        }

        private void MakeHorizontalSpacingEqual()
        {
            MakeSpacingEqual(true);
        }

        private void MakeVerticalSpacingEqual()
        {
            MakeSpacingEqual(false);
        }

        /// <summary>
        /// Comparison for List.Sort by left edge; List.Sort is not stable, so views with equal
        /// edges may come out in either order.
        /// </summary>
        private static int CompareLeft(CView a, CView b)
        {
            return a.Left.CompareTo(b.Left);
        }

        private static int CompareTop(CView a, CView b)
        {
            return a.Top.CompareTo(b.Top);
        }

        /// <summary>
        /// Taken in order of position, the outer two views stay where they are and the ones between
        /// them move so that the gaps between neighbours are equal.
        /// </summary>
        private void MakeSpacingEqual(bool horizontal)
        {
            // Sorts a copy so the selection order, which makes index 0 the align reference, is
            // kept.
            List<CView> views = new List<CView>(m_selectedControls);
            if (horizontal)
                views.Sort(CompareLeft);
            else
                views.Sort(CompareTop);
            // With two or fewer views there is nothing between the ends to move, so only the
            // redraw happens.
            if (views.Count > 2)
            {
                int last = views.Count - 1;
                int totalSize = 0;
                foreach (CView v in views)
                {
                    totalSize += horizontal ? v.Width : v.Height;
                }
                int span = horizontal ? views[last].Right - views[0].Left : views[last].Bottom - views[0].Top;
                // The free space between the outer edges is shared by the last gaps. For views at
                // Left 0, 30 and 100 with widths 10, 10 and 20: size 40, span 120, gap (120 - 40)
                // / 2 = 40, so the middle one moves to 50..60 and both gaps are 40.
                float gap = (float)(span - totalSize) / last;
                // Overlapping views make the gap negative, which places the middle views
                // overlapping by that amount.
                float position = (horizontal ? views[0].Right : views[0].Bottom) + gap;
                for (int i = 1; i < last; i++)
                {
                    int size = horizontal ? views[i].Width : views[i].Height;
                    // The running position stays a float and is rounded only per view, so rounding
                    // errors do not pile up along the row.
                    int start = (int)Math.Round(position);
                    if (horizontal)
                    {
                        views[i].Left = start;
                        views[i].Right = start + size;
                    }
                    else
                    {
                        views[i].Top = start;
                        views[i].Bottom = start + size;
                    }
                    // Next position is the end of this view plus one gap.
                    position += size + gap;
                }
            }

            RedrawInterface();
        }

        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            AlignRights();            
        }

        private void toolStripMenuItem3_Click(object sender, EventArgs e)
        {
            AlignTops();
        }

        private void toolStripMenuItem4_Click(object sender, EventArgs e)
        {
            AlignBottoms();
        }

        private void makeWidthsEqualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MakeWidthsEqual();
        }

        private void makeHeightsEqualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MakeHeightsEqual();
        }

        private void makeWidthsHeightsEqualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MakeSizeEqual();
        }

        private void makeHorizontalSpacingEqualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MakeHorizontalSpacingEqual();
        }

        private void makeVerticalSpacingEqualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MakeVerticalSpacingEqual();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            m_currentSkin.Save();
        }

        private void toolStripDropDownButton2_Click(object sender, EventArgs e)
        {
            
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopyControls();
        }

        /// <summary>
        /// Replaces the previous clipboard with the current selection, in selection order.
        /// </summary>
        private void CopyControls()
        {
            m_clipboard.Clear();
            for (int i = 0; i < m_selectedControls.Count; i++)
            {
                m_clipboard.Add(m_selectedControls[i]);
            }
        }

        /// <summary>
        /// Runs only with a single container selected; the dialog's settings are stored on the
        /// shared CSkin.PasteProperties before any clone is made.
        /// </summary>
        private void PasteControls()
        {
            if (m_selectedControls.Count == 1 && m_selectedControls[0] is CViewContainer)
            {
                frmPasteContainer pasteDialog = new frmPasteContainer();
                DialogResult res = pasteDialog.ShowDialog();
                if (res == DialogResult.OK)
                {
                    CSkin.PasteProperties.ControlNamesToBeReplaced = pasteDialog.oldContainerName;
                    CSkin.PasteProperties.ControlNamesToReplace = pasteDialog.newContainerName;
                    CSkin.PasteProperties.ViewIdsToBeReplaced = pasteDialog.oldMultiviewId;
                    CSkin.PasteProperties.ViewIdsToReplace = pasteDialog.newMultiviewId;
                    CSkin.PasteProperties.PastePosition = pasteDialog.controlPosition;
                    CSkin.PasteProperties.ControlGroupToBeReplaced = pasteDialog.oldGroup;
                    CSkin.PasteProperties.ControlGroupToReplace = pasteDialog.newGroup;
                    CSkin.PasteProperties.DestinationSkin = this.m_currentSkin;
                      

                    if (m_selectedControls[0] is CMultiView)
                    {
                        // Into a multiview only one copied container can be pasted, as a new page.
                        if (m_clipboard.Count == 1 && m_clipboard[0] is CViewContainer)
                        {
                            CMultiView mview = m_selectedControls[0] as CMultiView;
                            CViewContainer viewContainer = m_clipboard[0] as CViewContainer;
                            CViewContainer cloneViewContainer = viewContainer.Clone() as CViewContainer;

                            //the multiview is empty and hence let us make its dimensions as that of the container
                            if (mview.Views.Count == 0) 
                            {
                                mview.Height = viewContainer.Height;
                                mview.Width = viewContainer.Width;
                            }

                            cloneViewContainer.Left = 0;
                            cloneViewContainer.Top = 0;
                            cloneViewContainer.Height = mview.Height;
                            cloneViewContainer.Width = mview.Width;

                            mview.AddView(cloneViewContainer);
                        }
                    }
                    else
                    {
                        CViewContainer v = m_selectedControls[0] as CViewContainer;
                        // The copied views' bounding box sets the step: a box 40 wide with a
                        // distance of 10 shifts each clone 50 to the right for "Right", leaving a
                        // 10 pixel gap beside the originals.
                        Rectangle r = getSurroundingRect(this.m_clipboard);
                        int dx = r.Width + pasteDialog.distance;
                        int dy = r.Height + pasteDialog.distance;

                        for (int i = 0; i < m_clipboard.Count; i++)
                        {
                            CView cloneView = m_clipboard[i].Clone() as CView;
                            cloneView.Parent = v;

                            // Any position string other than these four leaves the clones at the
                            // copied views' coordinates.
                            switch (CSkin.PasteProperties.PastePosition)
                            {
                                case "Left":
                                    cloneView.Left -= (short)dx;
                                    cloneView.Right -= (short)dx;
                                    break;
                                case "Right":
                                    cloneView.Left += (short)dx;
                                    cloneView.Right += (short)dx;
                                    break;
                                case "Top":
                                    cloneView.Top -= (short)dy;
                                    cloneView.Bottom -= (short)dy;
                                    break;
                                case "Bottom":
                                    cloneView.Top += (short)dy;
                                    cloneView.Bottom += (short)dy;
                                    break;
                            }

                            v.Views.Add(cloneView);
                        }               
                    }
                    // The pasted views are not selected; the selection is cleared and the tree
                    // rebuilt to show the new nodes.
                    m_selectedControls[0].Selected = false;
                    m_selectedControls.Clear();
                    LoadControlTree();
                }
            }         
        }

        /// <summary>
        /// After confirmation, each selected view is unflagged and removed through the frame, then
        /// the tree is rebuilt.
        /// </summary>
        private void DeleteControls()
        {
            DialogResult res = MessageBox.Show("Are you sure you want to delete the selected control(s)?", "GUIEditor", MessageBoxButtons.YesNo);
            if (res == DialogResult.Yes)
            {
                for (int i = 0; i < m_selectedControls.Count; i++)
                {
                    m_selectedControls[i].Selected = false;
                    m_currentSkin.Frame.DeleteView(m_selectedControls[i]);
                }
                m_selectedControls.Clear();
                LoadControlTree();            
                RedrawInterface();
            }
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteControls();
        }

        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PasteControls();
        }

        private void textLabelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddControl("CTextLabel");
        }

        private void groupButtonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddControl("CGroupButton");
        }

        /// <summary>
        /// Creates a view of the named type in the container selected in the tree and selects it in
        /// both the tree and the interface.
        /// </summary>
        private void AddControl(string controlType)
        {
            CViewContainer v = treeView1.SelectedNode.Tag as CViewContainer;
            // CreateView may return null; nothing is added in that case.
            CView c = m_currentSkin.CreateView(controlType, v);
            if (c != null)
            {
                // The node is appended just as the view is appended to Views, keeping node order
                // equal to view order.
                TreeNode n = treeView1.SelectedNode.Nodes.Add(controlType);
                n.Tag = c;
                
                v.Views.Add(c);
                SelectControl(c, false);

                treeView1.Focus();
                // Setting SelectedNode raises AfterSelect, which selects the new view again and
                // updates the New and Paste menus for it.
                treeView1.SelectedNode = n;
            }
        }

        /// <summary>
        /// Depth-first search for the node whose view is the first selected one; it selects that
        /// node and expands each ancestor on the way back.
        /// </summary>
        private bool SyncSelectedControlWithTree(TreeNode node)
        {
            CView c = node.Tag as CView;
            if (m_selectedControls.Count == 0)
            {
                // With nothing selected there is nothing to find.
                return false;
            }

            if (c.Equals(m_selectedControls[0]))
            {
                treeView1.SelectedNode = node;
                return true;
            }
            for (int i = 0; i < node.Nodes.Count; i++)
            {
                if (SyncSelectedControlWithTree(node.Nodes[i]))
                {
                    node.Expand();
                    return true;
                }
            }
            
            return false;
        }

        private void spinButtonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddControl("CUpDownButton");
        }

        private void onOffButtonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddControl("COnOffButton");
        }

        private void sliderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddControl("CSlider");
        }

        private void knobToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddControl("CMultiKnob");
        }

        private void comboboxToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddControl("COptionMenu");
        }

        private void listboxToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddControl("CListbox");
        }

        private void gridToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddControl("CGridView");
        }

        private void textEditToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddControl("CTextbox");
        }

        private void viewContainerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddControl("CViewContainer");
        }

        private void multiViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddControl("CMultiView");
        }

        private void toolStripDropDownButton1_Click_1(object sender, EventArgs e)
        {

        }

        private void propertyGrid1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Creates a skin from the dialog's name, size and background image, makes it current and
        /// saves it.
        /// </summary>
        private void btnNewSkin_Click(object sender, EventArgs e)
        {
            frmNewSkin dlg = new frmNewSkin();
            DialogResult res = dlg.ShowDialog();

            if (res == DialogResult.OK)
            {
                m_currentSkin = new CSkin(m_rootPath);
                m_currentSkin.Name = dlg.skinName;
                m_currentSkin.Frame.Height = dlg.skinHeight;
                m_currentSkin.Frame.Width = dlg.skinWidth;

                // The background comes from the value AddImage returns for the chosen file.
                m_currentSkin.Frame.BackgroundImage = m_currentSkin.AddImage(dlg.skinBackgroundImage);
                m_skins.Add(m_currentSkin);
                ddSkins.Items.Add(m_currentSkin);
                // The skin is added to m_skins and the dropdown at the same end position, and
                // selecting it raises SelectedIndexChanged, which sets the global skin and loads
                // its tree.
                ddSkins.SelectedIndex = ddSkins.Items.Count - 1;

                m_currentSkin.Save();
            }
        }

        /// <summary>
        /// After confirmation the skin is deleted through CSkin.Delete and removed from both lists
        /// together, then the first skin is selected.
        /// </summary>
        private void btnDeleteSkin_Click(object sender, EventArgs e)
        {
            DialogResult res = MessageBox.Show("Are you sure you want to delete this skin?", "GUI Editor", MessageBoxButtons.YesNo);

            if (res == DialogResult.Yes)
            {
                m_currentSkin.Delete();
                m_skins.Remove(m_currentSkin);
                ddSkins.Items.Remove(m_currentSkin);
                ddSkins.SelectedIndex = 0;
            }
        }

        private void toolStripMenuItem10_Click(object sender, EventArgs e)
        {
            AddControl("CTextButton");
        }

        private void toolStripMenuItem11_Click(object sender, EventArgs e)
        {
            AddControl("CSwitch");
        }

        private void aDSREnvelopeViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddControl("CADSREnvelopeView");
        }

        private void keyScaleViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddControl("CKeyScalerView");
        }

        /// <summary>
        /// Bounding box of the given views; index 0 seeds the bounds, so the list must not be
        /// empty. Views at Left 10..30 and 50..80 give Left 10, Right 80.
        /// </summary>
        private Rectangle getSurroundingRect(List<CView> views)
        {
            int left = views[0].Left;
            int right = views[0].Right;
            int top = views[0].Top;
            int bottom = views[0].Bottom;

            for (int i = 1; i < views.Count; i++)
            {
                if (views[i].Left < left)
                {
                    left = views[i].Left;
                }
                if (views[i].Right > right)
                {
                    right = views[i].Right;
                }
                if (views[i].Top < top)
                {
                    top = views[i].Top;
                }
                if (views[i].Bottom > bottom)
                {
                    bottom = views[i].Bottom;
                }
            }

            return Rectangle.FromLTRB(left, top, right, bottom);
        }

        private void toolStripMenuItem13_Click(object sender, EventArgs e)
        {
            AddControl("CMultistageEnvelopeView");
        }

        private void toolStripMenuItem14_Click(object sender, EventArgs e)
        {
            AddControl("CTooltip");
        }

        private void lFOWaveformViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddControl("CLFOWaveformView");
        }

        private void steppedLFOViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddControl("CMultistageLFOView");
        }

        private void oscWaveformViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddControl("COscWaveformView");
        }

        private void toolStripMenuItem15_Click(object sender, EventArgs e)
        {
            AddControl("CModulatorKnob");
        }

        private void waveformEditorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddControl("CWaveformEditor");
        }

        private void toolStripMenuItem16_Click(object sender, EventArgs e)
        {
            AddControl("CPresetButton");
        }

        private void toolStripMenuItem17_Click(object sender, EventArgs e)
        {
            AddControl("CPresetDropdown");
        }

        private void arpeggiatorViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddControl("CArpeggiatorView");
        }

        private void vocoderModMatrixViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddControl("CVocoderMatrixView");
        }

        private void vocoderAnalysisView_Click(object sender, EventArgs e)
        {
            AddControl("CVocoderAnalysisView");
        }

        private void toolStripMenuItem18_Click(object sender, EventArgs e)
        {
            AddControl("CFilterSpectrumView");
        }

        private void toolStripMenuItem19_Click(object sender, EventArgs e)
        {
            AddControl("CSkinDropdown");
        }

        private void toolStripMenuItem20_Click(object sender, EventArgs e)
        {
            AddControl("CMicrotuneView");
        }

        /// <summary>
        /// Copies the current skin, appends it to both lists at the same index, switches to it and
        /// saves it.
        /// </summary>
        private void btnCloneSkin_Click(object sender, EventArgs e)
        {
            m_currentSkin = m_currentSkin.Copy();
            m_skins.Add(m_currentSkin);
            ddSkins.Items.Add(m_currentSkin);
            ddSkins.SelectedIndex = ddSkins.Items.Count - 1;
            m_currentSkin.Save();
        }

        private void toolStripMenuItem21_Click(object sender, EventArgs e)
        {
            AddControl("CNewPresetDropdown");
        }

        private void toolStripMenuItem23_Click(object sender, EventArgs e)
        {
            AddControl("CWaveformDropdown");
        }

        private void driveViewMenuItem_Click(object sender, EventArgs e)
        {
            AddControl("CDriveView");
        }

        private void toolStripMenuItem27_Click(object sender, EventArgs e)
        {
            AddControl("CModMatrixParameter");
        }

        private void toolStripMenuItem29_Click(object sender, EventArgs e)
        {
            AddControl("CModMatrixModulationSource");
        }

        private void toolStripMenuItem28_Click(object sender, EventArgs e)
        {
            AddControl("CModMatrixModulationType");
        }

        private void toolStripMenuItem24_Click(object sender, EventArgs e)
        {
            AddControl("CEQ2View");
        }

        private void toolStripMenuItem25_Click(object sender, EventArgs e)
        {
            AddControl("CEQ4View");
        }

        private void toolStripMenuItem26_Click(object sender, EventArgs e)
        {
            AddControl("CXYView");
        }

        private void toolStripMenuItem30_Click(object sender, EventArgs e)
        {
            AddControl("C2DEnvelopeView");
        }

        private void toolStripMenuItem31_Click(object sender, EventArgs e)
        {
            AddControl("CVersionLabel");
        }

        /// <summary>
        /// CheckOnClick flips the checked state before Click is raised, so the handler sees the new
        /// state.
        /// </summary>
        private void controlTreeButton_Click(object sender, EventArgs e)
        {
            groupBox1.Visible = (controlTreeButton.CheckState == CheckState.Checked);
            RecalculateControlPositions();
        }

        private void propertiesButton_Click(object sender, EventArgs e)
        {
            groupBox2.Visible = (propertiesButton.CheckState == CheckState.Checked);
            RecalculateControlPositions();
        }

        /// <summary>
        /// Lays out the two panels and the picture box for the four show or hide combinations; the
        /// constants match the positions set in InitializeComponent.
        /// </summary>
        private void RecalculateControlPositions()
        {
            const int m_groupBox1Top = 29;
            const int m_groupBox2Top = 291;
            const int m_groupBoxLeft = 6;
            const int m_groupBoxX = 274;
            const int m_groupBoxWidth = 262;
            const int m_groupBoxHeight = 262;

            if (groupBox1.Visible)
            {
                if (groupBox2.Visible)
                {
                    groupBox1.Top = m_groupBox1Top;
                    groupBox1.Left = m_groupBoxLeft;
                    groupBox1.Width = m_groupBoxWidth;
                    groupBox1.Height = m_groupBoxHeight;
                    // The 54 pixels leave room for the panel's toolbar and border: 262 - 54 gives
                    // the designer's tree height of 208.
                    treeView1.Height = groupBox1.Height - 54;

                    groupBox2.Top = m_groupBox2Top;
                    groupBox2.Width = m_groupBoxWidth;
                    // The properties panel fills the rest of the form: a form 700 high gives 700 -
                    // 291 - 30 = 379, and a grid height of 349.
                    groupBox2.Height = this.Height - m_groupBox2Top - 30;
                    propertyGrid1.Height = groupBox2.Height - 30;

                    pictureBox1.Left = m_groupBoxX;
                }
                else // bGroupBox2 is not visible
                {
                    groupBox1.Top = m_groupBox1Top;
                    groupBox1.Left = m_groupBoxLeft;
                    groupBox1.Width = m_groupBoxWidth;
                    // Without the properties panel, the tree panel takes the full height below the
                    // toolbar.
                    groupBox1.Height = this.Height - m_groupBox1Top - 30;
                    treeView1.Height = groupBox1.Height - 54;
                    
                    pictureBox1.Left = m_groupBoxX;
                }
            }
            else // bGroupBox1 is not visible
            {
                if (groupBox2.Visible)
                {
                    // Alone, the properties panel moves up into the tree panel's place.
                    groupBox2.Top = m_groupBox1Top;
                    groupBox2.Width = m_groupBoxWidth;
                    groupBox2.Height = this.Height - 30;
                    propertyGrid1.Height = groupBox2.Height - 30;

                    pictureBox1.Left = m_groupBoxX;
                }
                else // Neither are visible
                {
                    // With both panels hidden the picture box moves to the left margin.
                    pictureBox1.Left = m_groupBoxLeft;
                }
            }
        }

        private void frmMain_Resize(object sender, EventArgs e)
        {
            // Mono resizes the form while it is being shown, before its panels count as visible.
            if (Visible)
                RecalculateControlPositions();
        }

        private void toolStripMenuItem34_Click(object sender, EventArgs e)
        {
            AddControl("CModMatrixView");
        }

        private void toolStripMenuItem15_Click_1(object sender, EventArgs e)
        {
            AddControl("CScaleDropdown");
        }

        private void toolStripMenuItem27_Click_1(object sender, EventArgs e)
        {
            AddControl("CCurveView");
        }

        private void toolStripMenuItem28_Click_1(object sender, EventArgs e)
        {
            AddControl("CInsertDropdown");
        }
    }
}
