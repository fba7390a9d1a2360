/*
 * Runs each property editor of the sample skin's views, styles, fonts and brushes through
 * UITypeEditor.EditValue, as a property grid would. The Grid class plays both the descriptor
 * context and the editor service. It shows the drop-down control or dialog without blocking and
 * hands it to the test's answer, which picks an item or presses a button. The value EditValue
 * returns is what gets checked, and it is never written back to the object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using GUIEditor.GUI;
using Xunit;

namespace GUIEditor.Tests
{
    /// <summary>
    /// The property editors on views of the sample skin, each run through its own EditValue as the
    /// grid runs it, with a stand-in for the grid's editor service that answers the drop-down or
    /// dialog.
    /// </summary>
    public class PropertyEditorTests
    {
        /// <summary>
        /// The grid's side of an edit: the context of one property and the service that shows the
        /// editor's control, shown in a window so that it loads, and hands it to the answer.
        /// </summary>
        class Grid : ITypeDescriptorContext, IWindowsFormsEditorService
        {
            readonly Action<Control> m_answer;
            public Grid(object instance, PropertyDescriptor property, Action<Control> answer)
            {
                Instance = instance;
                PropertyDescriptor = property;
                m_answer = answer;
            }
            public object Instance { get; private set; }
            public PropertyDescriptor PropertyDescriptor { get; private set; }
            public IContainer Container { get { return null; } }
            /// <summary>
            /// Every service request gets this object. The editor therefore finds its
            /// IWindowsFormsEditorService on the same object that serves as the context.
            /// </summary>
            public object GetService(Type serviceType) { return this; }
            /// <summary>
            /// Returning true lets any editor that asks before changing the component go ahead.
            /// </summary>
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
            public void CloseDropDown() { }
            /// <summary>
            /// The control is placed on a shown form so that its handle and load handlers run
            /// before the answer touches it. It is removed again before the using block disposes
            /// the host. Otherwise disposing the form would dispose the control too, and the editor
            /// may still read its selection after this call returns.
            /// </summary>
            public void DropDownControl(Control control)
            {
                using (Form host = new Form())
                {
                    host.Controls.Add(control);
                    host.Show();
                    m_answer(control);
                    host.Controls.Remove(control);
                }
            }
            /// <summary>
            /// Show rather than ShowDialog lets the answer run at once on the same thread. OK is
            /// reported whatever button was pressed. The Cancel tests still expect the old value,
            /// which has to come from the form, not from this return value.
            /// </summary>
            public DialogResult ShowDialog(Form dialog)
            {
                dialog.Show();
                m_answer(dialog);
                if (dialog.Visible)
                    dialog.Close();
                return DialogResult.OK;
            }
        }

        /// <summary>
        /// Loaded once, straight from the shipped folder, and shared by every test in the class. A
        /// change a test makes, such as setting OnValue to 0, stays on the views for the tests that
        /// run after it.
        /// </summary>
        static readonly CSkin Skin = LoadSample();

        static CSkin LoadSample()
        {
            CSkin skin = new CSkin();
            skin.Load(Path.Combine(Editor.ShippedSkins, "Default"));
            return skin;
        }

        /// <summary>
        /// Searches depth first. A container is tested against T and the predicate before its
        /// children are searched. The first match wins, and null comes back when nothing matches.
        /// </summary>
        static T View<T>(Func<T, bool> which = null, CViewContainer container = null) where T : CView
        {
            foreach (CView v in (container ?? Skin.Frame).Views)
            {
                if (v is T && (which == null || which((T)v)))
                    return (T)v;
                T found = v is CViewContainer ? View(which, (CViewContainer)v) : null;
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// The editor comes from the Editor attribute found through TypeDescriptor. Editors work
        /// out of their own class, so no grid is needed to find them.
        /// </summary>
        static UITypeEditor EditorOf(object instance, string property)
        {
            return (UITypeEditor)TypeDescriptor.GetProperties(instance)[property].GetEditor(typeof(UITypeEditor));
        }

        /// <summary>Edits the property with the editor its attribute names; the old value is the current one.</summary>
        static object Edit(object instance, string property, Action<Control> answer)
        {
            // GlobalSkin is static, so it is set to the sample skin before every edit.
            CSkin.GlobalSkin = Skin;
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(instance)[property];
            Grid grid = new Grid(instance, descriptor, answer);
            // The grid is passed as both context and provider. The old value is the property's
            // current value. Because the result is only returned and not set on the instance, a
            // second edit in the same test starts from the unchanged value.
            return EditorOf(instance, property).EditValue(grid, grid, descriptor.GetValue(instance));
        }

        static T Find<T>(Control control) where T : Control
        {
            // Returns the control itself if it is a T. Otherwise it searches the children depth
            // first, taking the first hit, and gives null when there is none.
            return control as T ?? control.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(c => c != null);
        }

        /// <summary>Selects the item shown as <paramref name="text"/> in the control's list.</summary>
        static void Pick(Control control, string text)
        {
            ListBox list = Find<ListBox>(control);
            // Single throws unless exactly one item's ToString matches the text, so an ambiguous
            // or missing name fails the test right here.
            list.SelectedItem = list.Items.Cast<object>().Single(i => i.ToString() == text);
        }

        static void Press(Control form, string button)
        {
            // Button texts must match exactly, including any '&' mnemonic, and exactly one button
            // may carry the text.
            form.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
        }

        static void Key(Control control, string handler, Keys key)
        {
            // The handler is looked up by name among the non-public instance methods of the
            // control's runtime type. It is called with the control as sender, as a KeyDown event
            // would call it.
            control.GetType().GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(control, new object[] { control, new KeyEventArgs(key) });
        }

        [Fact]
        public void NamedColourEditorGivesTheSkinsColourAndKeepsTheOldOneOnEscape()
        {
            CFrame frame = Skin.Frame;
            CNamedColor text = Skin.GetNamedColor("Text");
            // The list opens on the current highlight colour. Picking Text and pressing Enter
            // returns that same CNamedColor object. In the second edit, Escape after picking Text
            // returns the colour the frame already had.
            Assert.Same(text, Edit(frame, "HighlightColor", c =>
            {
                Assert.Same(frame.HighlightColor, Find<ListBox>(c).SelectedItem);
                Pick(c, "Text");
                Key(c, "listBox1_KeyDown", Keys.Enter);
            }));
            Assert.Same(frame.HighlightColor, Edit(frame, "HighlightColor", c =>
            {
                Pick(c, "Text");
                Key(c, "listBox1_KeyDown", Keys.Escape);
            }));
        }

        [Fact]
        public void MacroVariableEditorOffersTheSkinsMacrosAndGivesTheChosenOne()
        {
            CMultiLineLabel label = View<CMultiLineLabel>();
            // The list holds the skin's macro variables in the same order. Selecting index 0
            // returns the first macro variable object itself.
            Assert.Same(Skin.MacroVariables[0], Edit(label, "LineHeight", c =>
            {
                Assert.Equal(Skin.MacroVariables.Cast<object>(), Find<ListBox>(c).Items.Cast<object>());
                Find<ListBox>(c).SelectedIndex = 0;
            }));
        }

        [Fact]
        public void ParameterValueEditorGivesTheIndexToAnIntAndTheTextToAString()
        {
            COnOffButton bypass = View<COnOffButton>();
            // OnValue is first set to 0, so the list must open on index 0. Picking "On", item 1,
            // returns the int 1 for OnValue. For the string DefaultValue, the same pick returns
            // the text "On".
            bypass.OnValue = 0;
            Assert.Equal(1, Edit(bypass, "OnValue", c =>
            {
                Assert.Equal(0, Find<ListBox>(c).SelectedIndex);
                Pick(c, "On");
            }));
            Assert.Equal("On", Edit(bypass, "DefaultValue", c => Pick(c, "On")));
        }

        [Fact]
        public void ParameterValueEditorOffersNothingWithoutAParameter()
        {
            // The knob is cloned so that setting Parameter to null leaves the shared skin alone.
            // With no parameter the list is empty, and the old text "7" comes back.
            CMultiKnob knob = (CMultiKnob)View<CMultiKnob>().Clone();
            knob.Parameter = null;
            knob.DefaultValue = "7";
            Assert.Equal("7", Edit(knob, "DefaultValue", c => Assert.Empty(Find<ListBox>(c).Items)));
        }

        [Fact]
        public void ImageBrushEditorGivesNullForNoneANewBrushForAnotherTypeAndKeepsTheSameType()
        {
            CImageLayerShapeKeyframe keyframe = (CImageLayerShapeKeyframe)((CRenderedImage)Skin.GetImage("led")).Layers[0].KeyFrames[0];
            CImageBrush fill = keyframe.FillBrush;
            // The led image's first keyframe fills with a solid brush. Keeping SolidBrush returns
            // the same brush object, "none" returns null, and choosing another type returns a new
            // brush of that type.
            Assert.Same(fill, Edit(keyframe, "FillBrush", c => Assert.Equal("SolidBrush", Find<ListBox>(c).SelectedItem)));
            Assert.Null(Edit(keyframe, "FillBrush", c => Pick(c, "none")));
            CImageBrush gradient = (CImageBrush)Edit(keyframe, "FillBrush", c => Pick(c, "LinearGradientBrush"));
            Assert.IsType<CLinearGradientImageBrush>(gradient);
        }

        [Fact]
        public void FontFamilyEditorGivesTheFamilyName()
        {
            // The font starts on the first installed family, so the list must open on it. Picking
            // the last family returns its name as a string.
            CNamedFont font = new CNamedFont("Test", FontFamily.Families[0].Name, 10, FontStyle.Regular);
            string last = FontFamily.Families.Last().Name;
            Assert.Equal(last, Edit(font, "FontName", c =>
            {
                Assert.Equal(FontFamily.Families[0].Name, Find<ListBox>(c).SelectedItem);
                Pick(c, last);
            }));
        }

        [Fact]
        public void StyleFormGivesTheChosenStyleOfTheViewsSkinAndTheOldOneWhenCanceled()
        {
            CViewContainer panel = View<CViewContainer>();
            // OK after picking Button returns the skin's Button style. In the second edit, Cancel
            // returns the panel's BackgroundStyle, which is still the original because Edit never
            // assigns its result.
            Assert.Same(Skin.GetStyle("Button"), Edit(panel, "BackgroundStyle", f =>
            {
                Assert.Equal(Skin.Styles.Cast<object>(), Find<ListBox>(f).Items.Cast<object>());
                Pick(f, "Button");
                Press(f, "OK");
            }));
            Assert.Same(panel.BackgroundStyle, Edit(panel, "BackgroundStyle", f =>
            {
                Pick(f, "Button");
                Press(f, "Cancel");
            }));
        }

        [Fact]
        public void ImageFormGivesTheChosenImage()
        {
            CMultiKnob knob = View<CMultiKnob>();
            // The list opens on the knob's current background image. Picking "switch" returns the
            // skin's image object of that name.
            Assert.Same(Skin.GetImage("switch"), Edit(knob, "BackgroundImage", f =>
            {
                Assert.Same(knob.BackgroundImage, Find<ListBox>(f).SelectedItem);
                Pick(f, "switch");
            }));
        }

        [Fact]
        public void ParameterFormGivesTheChosenParameter()
        {
            CMultiKnob knob = View<CMultiKnob>();
            // The slider's parameter is chosen by setting SelectedItem directly rather than by its
            // text. The edit must return that same CParameter.
            CParameter volume = View<CSlider>().Parameter;
            Assert.Same(volume, Edit(knob, "Parameter", f =>
            {
                Assert.Same(knob.Parameter, Find<ListBox>(f).SelectedItem);
                Find<ListBox>(f).SelectedItem = volume;
            }));
        }

        [Fact]
        public void NamedFontFormGivesTheChosenFont()
        {
            CStyle label = Skin.GetStyle("Label");
            CNamedFont small = Skin.GetNamedFont("Small");
            // The list opens on the Label style's font, and OK after picking Small returns the
            // skin's Small font object.
            Assert.Same(small, Edit(label, "Font", f =>
            {
                Assert.Same(label.Font, Find<ListBox>(f).SelectedItem);
                Pick(f, "Small");
                Press(f, "OK");
            }));
        }

        [Fact]
        public void ControlStyleEditorGivesTheTickedBitsAndTheOldOnesWhenCanceled()
        {
            // Each list item i stands for the bit 2^i. Here 2 + 8 checks items 1 and 3. Ticking
            // item 0 adds 1, so OK gives 11. Cancel after the same tick gives back the old 10.
            CStyle style = new CStyle(Skin, "Flags");
            style.Style = 2 + 8;
            Assert.Equal(2 + 8 + 1, Edit(style, "Style", c =>
            {
                CheckedListBox list = Find<CheckedListBox>(c);
                Assert.Equal(new[] { 1, 3 }, list.CheckedIndices.Cast<int>());
                list.SetItemChecked(0, true);
                Press(c, "OK");
            }));
            Assert.Equal(10, Edit(style, "Style", c =>
            {
                Find<CheckedListBox>(c).SetItemChecked(0, true);
                Press(c, "Cancel");
            }));
        }

        [Fact]
        public void ColourEditorGivesTheColourOfTheChosenNamedColour()
        {
            CStyle style = new CStyle(Skin, "Colours");
            // ForeColor holds a plain Color. Picking a named colour returns that colour's Color
            // value, not the CNamedColor object.
            Assert.Equal(Skin.GetNamedColor("Highlight").Color, Edit(style, "ForeColor", c => Pick(c, "Highlight")));
        }

        [Fact]
        public void TemplateEditorOffersTheLayoutsTemplatesOnlyToAViewWithAParameterGroup()
        {
            CTemplateContainer info = View<CTemplateContainer>();
            // The list holds the layout's templates and opens on the current one. A
            // CTemplateContainer newly made by CreateView is offered an empty list.
            Assert.Same(info.Template, Edit(info, "Template", c =>
            {
                Assert.Equal(info.Layout.Templates.Cast<object>(), Find<ListBox>(c).Items.Cast<object>());
                Assert.Same(info.Template, Find<ListBox>(c).SelectedItem);
            }));
            CView plain = Skin.CreateView("CTemplateContainer", Skin.Frame);
            Edit(plain, "Template", c => Assert.Empty(Find<ListBox>(c).Items));
        }

        [Fact]
        public void MultiviewAndNamedViewEditorsGiveTheChosenId()
        {
            // The view is found by the name of its runtime type. A CTextButton is offered only
            // "pages". The tab view is offered exactly the keys of its Dialog.Controls.
            CView button = View<CView>(v => v.GetType().Name == "CTextButton");
            Assert.Equal("pages", Edit(button, "MultiViewId", c =>
            {
                Assert.Equal(new object[] { "pages" }, Find<ListBox>(c).Items.Cast<object>());
                Pick(c, "pages");
            }));
            CSynthModulesTabView tabs = View<CSynthModulesTabView>();
            Assert.Equal("pages", Edit(tabs, "MultiViewId", c =>
            {
                Assert.Equal(tabs.Dialog.Controls.Keys, Find<ListBox>(c).Items.Cast<string>());
                Pick(c, "pages");
            }));
        }
    }
}
