using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GUIEditor.GUI;
using Xunit;

// The tests share the skins beside the exe and the static paste settings.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GUIEditor.Tests
{
    /// <summary>
    /// Opens the editor as Main does, on a fresh copy of the shipped skins beside the exe, and
    /// drives frmMain's own handlers.
    /// </summary>
    public sealed class Editor : IDisposable
    {
        public static readonly string Skins = Path.Combine(Application.StartupPath, "Resources", "Skins");
        static readonly string Shipped = Skins + ".shipped";

        /// <summary>The skins as the build laid them out, kept before any test changes them.</summary>
        public static string ShippedSkins
        {
            get
            {
                if (!Directory.Exists(Shipped))
                    CopyFolder(Skins, Shipped);
                return Shipped;
            }
        }
        public readonly frmMain Form;

        /// <param name="otherSkin">when given, a copy of the sample skin under this name is added</param>
        public Editor(string otherSkin = null)
        {
            string shipped = ShippedSkins;
            Directory.Delete(Skins, true);
            CopyFolder(shipped, Skins);
            if (otherSkin != null)
            {
                string folder = Path.Combine(Skins, otherSkin);
                CopyFolder(Path.Combine(Shipped, "Default"), folder);
                string xml = Path.Combine(folder, "interface.xml");
                File.WriteAllText(xml, File.ReadAllText(xml).Replace("<Skin name=\"Default\"", "<Skin name=\"" + otherSkin + "\""));
            }
            Form = new frmMain();
            Form.Show();
            Application.DoEvents();
        }

        public static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string folder in Directory.GetDirectories(from))
                CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
        }

        public T Get<T>(string field)
        {
            return (T)typeof(frmMain).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public object Call(string method, params object[] args)
        {
            try
            {
                return typeof(frmMain).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(Form, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>Runs a click handler of frmMain.</summary>
        public void Click(string handler)
        {
            Call(handler, Form, EventArgs.Empty);
        }

        public CSkin Skin { get { return Get<CSkin>("m_currentSkin"); } }
        public List<CView> Selected { get { return Get<List<CView>>("m_selectedControls"); } }
        public TreeView Tree { get { return Get<TreeView>("treeView1"); } }

        /// <summary>The views of the current skin under the frame, depth first.</summary>
        public IEnumerable<CView> Views(CViewContainer container = null)
        {
            foreach (CView v in (container ?? Skin.Frame).Views)
            {
                yield return v;
                if (v is CViewContainer)
                    foreach (CView child in Views((CViewContainer)v))
                        yield return child;
            }
        }

        public T View<T>(int n = 0) where T : CView
        {
            return Views().OfType<T>().ElementAt(n);
        }

        /// <summary>Selects the views in the tree, the first alone and the others with Ctrl held.</summary>
        public void Select(params CView[] views)
        {
            Tree.SelectedNode = Node(views[0]);
            Call("frmMain_KeyDown", null, new KeyEventArgs(Keys.ControlKey));
            foreach (CView v in views.Skip(1))
                Tree.SelectedNode = Node(v);
            Call("frmMain_KeyUp", null, new KeyEventArgs(Keys.ControlKey));
        }

        public TreeNode Node(CView view, TreeNodeCollection nodes = null)
        {
            foreach (TreeNode n in nodes ?? Tree.Nodes)
            {
                if (n.Tag == view)
                    return n;
                TreeNode found = Node(view, n.Nodes);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Answers the next modal dialog: fills it with <paramref name="answer"/>, which then
        /// presses the button whose text it returns.
        /// </summary>
        public void Answer(Func<Form, string> answer)
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f != Form && f.Modal)
                    {
                        timer.Stop();
                        string button = answer(f);
                        f.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            Form.Close();
            Form.Dispose();
        }
    }
}
