/*
 * Drives the main form's event handlers by name through the Editor helper on the sample skin, then
 * checks the tree, the preview bitmap, the property grid, the selection and the saved files.
 * Mouse, ClickAt, Drag and Key build the event sequences a user makes: a move before each press,
 * so the form tracks the view under the pointer, then down, an optional move, and up. Tree renders
 * a container's hierarchy as one string of class names and rectangles, so two skins compare in a
 * single assertion. The tests that open a form queue its handling with Answer, whose callback
 * fills the form's controls and returns the chosen answer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GUIEditor.GUI;
using Xunit;

namespace GUIEditor.Tests
{
    /// <summary>
    /// One test a job of the main form, through frmMain's handlers on the sample skin: start,
    /// switching skins, selecting in the tree, pointing and clicking in the preview, moving and
    /// resizing, editing properties, adding views from the New menu, copy, paste and delete,
    /// aligning and sizing, saving, and making, cloning and deleting skins, and the panels.
    /// </summary>
    public class EditorTests
    {
        static MouseEventArgs Mouse(int x, int y)
        {
            // Left button, one click, wheel delta 0.
            return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
        }

        static Point Centre(CView v)
        {
            // Uses frame coordinates, which are the preview's pixel coordinates; integer division
            // rounds down, e.g. FrameLeft 10 and Width 41 give X 30.
            return new Point(v.FrameLeft + v.Width / 2, v.FrameTop + v.Height / 2);
        }

        static void ClickAt(Editor e, Point p)
        {
            // The move comes first because hovering is what sets the current control (see the
            // pointing test); down and up at the same point make a click, not a drag.
            e.Call("pictureBox1_MouseMove", null, Mouse(p.X, p.Y));
            e.Call("pictureBox1_MouseDown", null, Mouse(p.X, p.Y));
            e.Call("pictureBox1_MouseUp", null, Mouse(p.X, p.Y));
        }

        static void Drag(Editor e, Point from, int dx, int dy)
        {
            e.Call("pictureBox1_MouseMove", null, Mouse(from.X, from.Y));
            e.Call("pictureBox1_MouseDown", null, Mouse(from.X, from.Y));
            // A single move jumps straight from the start point to the end point before the button
            // is released.
            e.Call("pictureBox1_MouseMove", null, Mouse(from.X + dx, from.Y + dy));
            e.Call("pictureBox1_MouseUp", null, Mouse(from.X + dx, from.Y + dy));
        }

        static void Key(Editor e, string handler, Keys key)
        {
            e.Call(handler, null, new KeyEventArgs(key));
        }

        static string Tree(CViewContainer c)
        {
            // Left and Top are relative to the parent, e.g.
            // "CViewContainer(0,0,100,50:CSlider(5,5,20,40))".
            return string.Join(",", c.Views.Select(v => v.GetType().Name + "(" + v.Left + "," + v.Top + "," + v.Width + "," + v.Height +
                (v is CViewContainer ? ":" + Tree((CViewContainer)v) : "") + ")"));
        }

        [Fact]
        public void StartShowsTheFirstSkinInTreePreviewAndGrid()
        {
            using (Editor e = new Editor())
            {
                Assert.Equal("Default", e.Get<ToolStripComboBox>("ddSkins").SelectedItem.ToString());
                Assert.Same(e.Skin.Frame, e.Tree.Nodes[0].Tag);
                // GetNodeCount(true) counts every nested node below the root node, but not the
                // root itself.
                Assert.Equal(e.Views().Count(), e.Tree.Nodes[0].GetNodeCount(true));
                // The preview holds the rendered frame: the panel style's colour inside the first panel.
                Bitmap preview = e.Get<Bitmap>("m_interfaceBitmap");
                Assert.Equal(new Size(e.Skin.Frame.Width, e.Skin.Frame.Height), preview.Size);
                Assert.Equal(Color.FromArgb(0x2A, 0x2E, 0x37).ToArgb(), preview.GetPixel(250, 136).ToArgb());
            }
        }

        [Fact]
        public void ChoosingAnotherSkinShowsIt()
        {
            using (Editor e = new Editor("Other"))
            {
                ToolStripComboBox skins = e.Get<ToolStripComboBox>("ddSkins");
                Assert.Equal(2, skins.Items.Count);
                // Setting SelectedIndex raises the combo's change event, which switches the skin;
                // the index is looked up by name instead of being assumed.
                skins.SelectedIndex = skins.Items.Cast<object>().ToList().FindIndex(s => s.ToString() == "Other");
                Assert.Equal("Other", e.Skin.Name);
                Assert.Same(e.Skin.Frame, e.Tree.Nodes[0].Tag);
                // After a switch the grid shows the skin object itself.
                Assert.Same(e.Skin, e.Get<PropertyGrid>("propertyGrid1").SelectedObject);
            }
        }

        [Fact]
        public void SelectingInTheTreeSelectsTheViewAndShowsAMultiviewPage()
        {
            using (Editor e = new Editor())
            {
                CSlider slider = e.View<CSlider>();
                // Setting SelectedNode raises the tree's selection events, just as a click in the
                // tree would.
                e.Tree.SelectedNode = e.Node(slider);
                Assert.Same(slider, e.Get<PropertyGrid>("propertyGrid1").SelectedObject);
                Assert.True(slider.Selected);
                // The New menu is off while the slider is selected, and on once a multiview page
                // is selected below.
                Assert.False(e.Get<ToolStripDropDownButton>("toolStripNewControl").Enabled);

                CMultiView pages = e.View<CMultiView>();
                // Selecting a page inside a multiview also makes that page the shown one, via
                // Index.
                e.Tree.SelectedNode = e.Node(pages.Views[1]);
                Assert.Equal(1, pages.Index);
                Assert.True(e.Get<ToolStripDropDownButton>("toolStripNewControl").Enabled);
            }
        }

        [Fact]
        public void PointingAndClickingInThePreviewSelects()
        {
            using (Editor e = new Editor())
            {
                CMultiKnob knob = e.View<CMultiKnob>();
                CSlider slider = e.View<CSlider>();
                // Hovering alone sets the current control and points the frame's tooltip at the
                // knob's parameter.
                e.Call("pictureBox1_MouseMove", null, Mouse(Centre(knob).X, Centre(knob).Y));
                Assert.Same(knob, e.Get<CView>("m_currentControl"));
                Assert.Same(knob.Parameter, e.Skin.Frame.ToolTipControl.CurrentParameter);
                // One pixel inside the slider's right edge gives the horizontal resize cursor.
                e.Call("pictureBox1_MouseMove", null, Mouse(slider.FrameRight - 1, Centre(slider).Y));
                Assert.Equal(Cursors.SizeWE, e.Form.Cursor);

                ClickAt(e, Centre(knob));
                Assert.Equal(new CView[] { knob }, e.Selected);
                Assert.Same(knob, e.Tree.SelectedNode.Tag);

                // While Control is held, each click toggles a view: the second click on the knob
                // removes it and leaves the slider.
                Key(e, "frmMain_KeyDown", Keys.ControlKey);
                ClickAt(e, Centre(slider));
                Assert.Equal(new CView[] { knob, slider }, e.Selected);
                ClickAt(e, Centre(knob));
                Assert.Equal(new CView[] { slider }, e.Selected);
                Key(e, "frmMain_KeyUp", Keys.ControlKey);

                // Shift+drag in a selected container selects the children wholly inside the area.
                CViewContainer panel = (CViewContainer)knob.Parent;
                // A click three pixels inside the panel's bottom-right corner selects the panel as
                // the container for the area selection.
                ClickAt(e, new Point(panel.FrameRight - 3, panel.FrameBottom - 3));
                Key(e, "frmMain_KeyDown", Keys.ShiftKey);
                // The area runs from (0, 0) to one pixel past the switch's bottom-right corner in
                // offset coordinates; only the move sets that far corner.
                e.Call("pictureBox1_MouseDown", null, Mouse(0, 0));
                CSwitch button = e.View<CSwitch>();
                e.Call("pictureBox1_MouseMove", null, Mouse(button.OffsetLeft + button.Width + 1, button.OffsetTop + button.Height + 1));
                e.Call("pictureBox1_MouseUp", null, Mouse(0, 0));
                // The selection is sorted by Top, so the result does not depend on the order of
                // selection.
                Assert.Equal(new CView[] { knob, button }, e.Selected.OrderBy(v => v.Top));
            }
        }

        [Fact]
        public void DraggingMovesAndResizesAndArrowsNudge()
        {
            using (Editor e = new Editor())
            {
                CMultiKnob knob = e.View<CMultiKnob>();
                // Kept in parent coordinates, the same as Left and Top.
                Rectangle before = new Rectangle(knob.Left, knob.Top, knob.Width, knob.Height);
                // The first click selects the knob, so the drag from its centre moves it by (5, 3)
                // without changing its size.
                ClickAt(e, Centre(knob));
                Drag(e, Centre(knob), 5, 3);
                Assert.Equal(new Rectangle(before.X + 5, before.Y + 3, before.Width, before.Height),
                    new Rectangle(knob.Left, knob.Top, knob.Width, knob.Height));
                // The bottom-right corner moves two edges.
                Drag(e, new Point(knob.FrameRight, knob.FrameBottom), 2, 6);
                Assert.Equal(new Rectangle(before.X + 5, before.Y + 3, before.Width + 2, before.Height + 6),
                    new Rectangle(knob.Left, knob.Top, knob.Width, knob.Height));

                CSlider slider = e.View<CSlider>();
                int width = slider.Width;
                ClickAt(e, Centre(slider));
                // Dragging one pixel inside the right edge changes only the width: Width grows by
                // 4.
                Drag(e, new Point(slider.FrameRight - 1, Centre(slider).Y), 4, 0);
                Assert.Equal(width + 4, slider.Width);

                // Hovering puts the slider under the pointer before the arrow key, which moves it
                // one pixel and keeps its width.
                e.Call("pictureBox1_MouseMove", null, Mouse(Centre(slider).X, Centre(slider).Y));
                int left = slider.Left;
                e.Call("pictureBox1_PreviewKeyDown", null, new PreviewKeyDownEventArgs(Keys.Right));
                Assert.Equal(left + 1, slider.Left);
                Assert.Equal(width + 4, slider.Width);
            }
        }

        [Fact]
        public void AChangedPropertyRedrawsThePreview()
        {
            using (Editor e = new Editor())
            {
                CViewContainer panel = e.View<CViewContainer>();
                e.Tree.SelectedNode = e.Node(panel);
                Bitmap preview = e.Get<Bitmap>("m_interfaceBitmap");
                // The knob's centre moves from (40, 40) to (40, 130).
                Color knob = preview.GetPixel(40, 40), background = preview.GetPixel(40, 130);
                // The value is set through TypeDescriptor, the way the grid sets it, so the grid
                // raises no event and the handler is called by hand.
                TypeDescriptor.GetProperties(panel)["Top"].SetValue(panel, 100);
                e.Call("propertyGrid1_PropertyValueChanged", null, null);
                Assert.Equal(100, panel.Top);
                // The bitmap was fetched before the change, so these checks also show that the
                // redraw goes into the same Bitmap object.
                Assert.NotEqual(knob, preview.GetPixel(40, 40));
                Assert.Equal(knob, preview.GetPixel(40, 130));

                // A label draws its last row when the row just fits, and takes no column count below 1.
                CMultiLineLabel label = e.View<CMultiLineLabel>();
                // With a height of exactly two rows, the second row starts at FrameTop + rowHeight
                // and just fits.
                int rowHeight = (int)label.LineHeight.Value;
                TypeDescriptor.GetProperties(label)["Height"].SetValue(label, 2 * rowHeight);
                e.Call("propertyGrid1_PropertyValueChanged", null, null);
                // Every pixel of the last row is read; more than one distinct colour means
                // something was drawn there.
                IEnumerable<Color> lastRow = from x in Enumerable.Range(label.FrameLeft, label.Width)
                                             from y in Enumerable.Range(label.FrameTop + rowHeight, rowHeight)
                                             select preview.GetPixel(x, y);
                Assert.True(lastRow.Distinct().Count() > 1, "the last row is blank");
                Assert.ThrowsAny<Exception>(() => TypeDescriptor.GetProperties(label)["Columns"].SetValue(label, 0));
            }
        }

        [Fact]
        public void EachNewMenuItemAddsAViewThatIsSaved()
        {
            using (Editor e = new Editor())
            {
                CViewContainer panel = e.View<CViewContainer>();
                ToolStripDropDownButton menu = e.Get<ToolStripDropDownButton>("toolStripNewControl");
                List<ToolStripMenuItem> items = new List<ToolStripMenuItem>();
                // The delegate is declared first and assigned after, so it can call itself on
                // submenus.
                Action<ToolStripItemCollection> collect = null;
                collect = delegate(ToolStripItemCollection c)
                {
                    // OfType skips separators and other non-menu items, and only leaf items are
                    // collected.
                    foreach (ToolStripMenuItem item in c.OfType<ToolStripMenuItem>())
                    {
                        if (item.DropDownItems.Count > 0)
                            collect(item.DropDownItems);
                        else
                            items.Add(item);
                    }
                };
                collect(menu.DropDownItems);
                // The lower bound stops the loop below from passing with next to no items.
                Assert.True(items.Count > 40);

                List<string> added = new List<string>();
                // The designer hooks a second "New Preset Dropdown" item to no handler.
                foreach (ToolStripMenuItem item in items.Where(i => i.Name != "toolStripMenuItem22"))
                {
                    // The panel is selected again on each pass, because adding a view selects the
                    // new view instead.
                    e.Tree.SelectedNode = e.Node(panel);
                    int count = panel.Views.Count;
                    item.PerformClick();
                    Assert.True(count + 1 == panel.Views.Count, item.Text + " adds no view");
                    CView view = panel.Views[count];
                    Assert.Same(view, e.Tree.SelectedNode.Tag);
                    added.Add(view.GetType().Name);
                }

                e.Click("btnSave_Click");
                CSkin saved = new CSkin();
                saved.Load(e.Skin.Path);
                // The added views are the last ones in the first frame child. Example: 5 views
                // before and 45 added gives Skip(5).
                Assert.Equal(added, ((CViewContainer)saved.Frame.Views[0]).Views.Skip(panel.Views.Count - added.Count).Select(v => v.GetType().Name));
            }
        }

        [Fact]
        public void PasteOffsetsClonesAndAddsAContainerToAMultiviewAndDeleteRemoves()
        {
            using (Editor e = new Editor())
            {
                CViewContainer panel = e.View<CViewContainer>();
                CMultiKnob knob = e.View<CMultiKnob>();
                CSlider slider = e.View<CSlider>();
                e.Select(knob, slider);
                e.Click("copyToolStripMenuItem_Click");
                // Copying leaves the selection unchanged.
                Assert.Equal(new CView[] { knob, slider }, e.Selected);

                e.Tree.SelectedNode = e.Node(panel);
                // The paste form is filled before the paste: text to find and its replacement, a
                // placement of "Bottom" and a gap of 7.
                e.Answer(f =>
                {
                    TextBox[] texts = f.Controls.OfType<TextBox>().ToArray();
                    texts[0].Text = "Cutoff";
                    texts[1].Text = "Resonance";
                    f.Controls.OfType<ComboBox>().First().SelectedItem = "Bottom";
                    f.Controls.OfType<NumericUpDown>().First().Value = 7;
                    return "OK";
                });
                int count = panel.Views.Count;
                e.Click("pasteToolStripMenuItem_Click");
                Assert.Equal(count + 2, panel.Views.Count);
                CView knobCopy = panel.Views[count];
                // The copies go below the selection with a gap of 7. Example: knob Top 10 and
                // slider Bottom 90 give dy 87, so the knob copy's Top is 97.
                int dy = slider.Bottom - knob.Top + 7;
                Assert.IsType<CMultiKnob>(knobCopy);
                Assert.Equal(new Point(knob.Left, knob.Top + dy), new Point(knobCopy.Left, knobCopy.Top));
                Assert.Equal("FilterResonance", ((CControl)knobCopy).Parameter.Id);
                // The slider's copy keeps the very same Parameter object.
                Assert.Same(slider.Parameter, ((CControl)panel.Views[count + 1]).Parameter);
                Assert.Same(panel, knobCopy.Parent);

                // A copied container pasted into a selected multiview becomes a new page.
                CMultiView pages = e.View<CMultiView>();
                e.Tree.SelectedNode = e.Node(pages.Views[0]);
                e.Click("copyToolStripMenuItem_Click");
                e.Tree.SelectedNode = e.Node(pages);
                // Pasting the page copied from Views[0] onto the multiview adds it as a third page
                // with the same number of children.
                e.Answer(f => "OK");
                e.Click("pasteToolStripMenuItem_Click");
                Assert.Equal(3, pages.Views.Count);
                Assert.Equal(((CViewContainer)pages.Views[0]).Views.Count, ((CViewContainer)pages.Views[2]).Views.Count);

                // Delete asks, then removes nested views.
                CViewContainer filter = e.View<CViewContainer>(1);
                CTextbox text = e.View<CTextbox>();
                e.Tree.SelectedNode = e.Node(text);
                // Delete asks first; "Yes" confirms it.
                e.Answer(f => "Yes");
                e.Click("deleteToolStripMenuItem_Click");
                Assert.DoesNotContain(text, filter.Views);
                // The view's tree node is removed as well.
                Assert.Null(e.Node(text));
            }
        }

        [Fact]
        public void AlignSizeAndSpacing()
        {
            using (Editor e = new Editor())
            {
                CViewContainer panel = e.View<CViewContainer>();
                CView[] views = { e.View<CMultiKnob>(), e.View<CSlider>(), e.View<CSwitch>() };
                e.Select(views);
                // Every view takes the first view's Top.
                e.Click("toolStripMenuItem3_Click");   // Align Tops
                Assert.All(views, v => Assert.Equal(views[0].Top, v.Top));
                // Every view takes the first view's width and height.
                e.Click("makeWidthsHeightsEqualToolStripMenuItem_Click");
                Assert.All(views, v => Assert.Equal(new Size(views[0].Width, views[0].Height), new Size(v.Width, v.Height)));

                views[0].Left = 0;
                views[0].Right = 40;
                views[1].Left = 50;
                views[1].Right = 90;
                views[2].Left = 200;
                views[2].Right = 240;
                // The outer edges stay at 0 and 240; the widths add up to 120, leaving 120 for two
                // gaps of 60, so the middle view spans 100 to 140.
                e.Click("makeHorizontalSpacingEqualToolStripMenuItem_Click");
                Assert.Equal(new[] { 0, 100, 200 }, views.Select(v => v.Left));
                Assert.Equal(new[] { 40, 140, 240 }, views.Select(v => v.Right));
            }
        }

        [Fact]
        public void SavedSkinLoadsAgainWithTheSameTree()
        {
            using (Editor e = new Editor())
            {
                // Setting Right after Left makes the slider 20 wide at Left 33.
                e.View<CSlider>().Left = 33;
                e.View<CSlider>().Right = 53;
                e.Click("btnSave_Click");
                CSkin saved = new CSkin();
                saved.Load(e.Skin.Path);
                Assert.Equal(Tree(e.Skin.Frame), Tree(saved.Frame));
                Assert.Equal(33, ((CViewContainer)saved.Frame.Views[0]).Views.OfType<CSlider>().Single().Left);
            }
        }

        [Fact]
        public void NewSkinIsMadeListedAndSelected()
        {
            using (Editor e = new Editor())
            {
                // The sample skin's own background.png serves as the new skin's image.
                string image = Path.Combine(e.Skin.Path, "background.png");
                e.Answer(f =>
                {
                    TextBox[] texts = f.Controls.OfType<TextBox>().ToArray();
                    NumericUpDown[] sizes = f.Controls.OfType<NumericUpDown>().ToArray();
                    texts[0].Text = "Fresh";
                    // The first number box is the width and the second the height, as the check
                    // below shows.
                    sizes[0].Value = 320;
                    sizes[1].Value = 200;
                    texts[1].Text = image;
                    return "OK";
                });
                e.Click("btnNewSkin_Click");
                Assert.Equal("Fresh", e.Get<ToolStripComboBox>("ddSkins").SelectedItem.ToString());
                CSkin saved = new CSkin();
                // The new skin is saved under Editor.Skins in a folder named after it.
                saved.Load(Path.Combine(Editor.Skins, "Fresh"));
                Assert.Equal(new Size(320, 200), new Size(saved.Frame.Width, saved.Frame.Height));
                Assert.NotNull(saved.Frame.BackgroundImage.Image);
            }
        }

        [Fact]
        public void CloneSkinMakesASavedCopyInANewFolder()
        {
            using (Editor e = new Editor())
            {
                CSkin original = e.Skin;
                e.Click("btnCloneSkin_Click");
                // The clone is a new skin object in its own folder, and it becomes the selection.
                Assert.NotSame(original, e.Skin);
                Assert.Same(e.Skin, e.Get<ToolStripComboBox>("ddSkins").SelectedItem);
                Assert.NotEqual(original.Path, e.Skin.Path);
                CSkin saved = new CSkin();
                saved.Load(e.Skin.Path);
                Assert.Equal(Tree(original.Frame), Tree(saved.Frame));
            }
        }

        [Fact]
        public void DeleteSkinAfterYesRemovesTheFolderAndSelectsTheFirst()
        {
            using (Editor e = new Editor("Other"))
            {
                ToolStripComboBox skins = e.Get<ToolStripComboBox>("ddSkins");
                // Index 1 selects the second skin, which is then deleted after "Yes".
                skins.SelectedIndex = 1;
                CSkin doomed = e.Skin;
                e.Answer(f => "Yes");
                e.Click("btnDeleteSkin_Click");
                Assert.False(Directory.Exists(doomed.Path));
                Assert.Single(skins.Items);
                // After the delete the first remaining skin is selected.
                Assert.Same(skins.Items[0], e.Skin);
            }
        }

        [Fact]
        public void PanelsHideAndTheRestIsLaidOutAgain()
        {
            using (Editor e = new Editor())
            {
                PictureBox preview = e.Get<PictureBox>("pictureBox1");
                // At start the preview lies right of the tree panel.
                Assert.True(preview.Left >= e.Get<GroupBox>("groupBox1").Right);
                // Hiding the tree panel lays out the second panel and the preview again at fixed
                // positions; hiding the properties panel as well moves the preview further left.
                e.Get<ToolStripButton>("controlTreeButton").PerformClick();
                Assert.False(e.Get<GroupBox>("groupBox1").Visible);
                Assert.Equal(29, e.Get<GroupBox>("groupBox2").Top);
                Assert.Equal(274, preview.Left);
                e.Get<ToolStripButton>("propertiesButton").PerformClick();
                Assert.Equal(6, preview.Left);
            }
        }
    }
}
