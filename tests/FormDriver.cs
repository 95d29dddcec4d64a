using AccessTemplateMigrator;
using McTools.Xrm.Connection.WinForms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AccessTemplateMigrator.Tests
{
    /// <summary>
    /// Drives the form as a user does: picks organizations on its bars, clicks its controls, and
    /// answers the dialogs they open (Mono's message box and file dialogs).
    /// </summary>
    sealed class FormDriver : IDisposable
    {
        internal static readonly string Folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "organizations");

        internal readonly AccessTemplateForm Form;
        internal readonly List<string> Messages = new List<string>();
        /// <summary>The paths typed into the file dialogs, in turn; a dialog with none left is cancelled.</summary>
        internal readonly Queue<string> Files = new Queue<string>();
        internal readonly string Source;
        internal readonly string Target;
        readonly List<string> _organizations = new List<string>();

        /// <summary>Gives the test its own copies of the shipped organizations, and any extra ones, before the form lists them.</summary>
        internal FormDriver(params KeyValuePair<string, string>[] extraOrganizations)
        {
            Source = AddOrganization("source", File.ReadAllText(Path.Combine(Folder, "source.xml")));
            Target = AddOrganization("target", File.ReadAllText(Path.Combine(Folder, "target.xml")));
            foreach (var extra in extraOrganizations)
                AddOrganization(extra.Key, extra.Value);
            Form = new AccessTemplateForm();
            Form.Show();
        }

        string AddOrganization(string name, string content)
        {
            var unique = name + "-" + Guid.NewGuid().ToString("N");
            File.WriteAllText(Path.Combine(Folder, unique + ".xml"), content);
            _organizations.Add(unique);
            return unique;
        }

        internal string Organization(string name)
        {
            return _organizations.Single(o => o.StartsWith(name + "-"));
        }

        internal CrmConnectionStatusBar Bar(int index)
        {
            return Form.Controls.OfType<CrmConnectionStatusBar>().ElementAt(index);
        }

        /// <summary>Picks an organization on the source (0) or target (1) bar.</summary>
        internal void Connect(int bar, string organization)
        {
            var connections = (ToolStripDropDownButton)Bar(bar).Items[0];
            connections.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == organization).PerformClick();
        }

        internal T Find<T>(string name) where T : Control
        {
            return (T)Form.Controls.Find(name, true).Single();
        }

        internal TreeView Tree
        {
            get { return Find<TreeView>("TemplateTreeView"); }
        }

        /// <summary>Clicks a control, answering every dialog it opens until it returns.</summary>
        internal void Click(string name)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += AnswerDialogs;
            timer.Start();
            try
            {
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(Find<Control>(name), new object[] { EventArgs.Empty });
            }
            finally
            {
                timer.Dispose();
            }
        }

        void AnswerDialogs(object sender, EventArgs e)
        {
            foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f != Form).ToList())
            {
                var text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null)
                    Messages.Add((string)text.GetValue(dialog));
                if (text != null || Files.Count == 0)
                {
                    dialog.Close();
                    continue;
                }
                dialog.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = Files.Dequeue();
                dialog.Controls.OfType<Button>().Single(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            }
        }

        public void Dispose()
        {
            Form.Dispose();
            foreach (var organization in _organizations)
                File.Delete(Path.Combine(Folder, organization + ".xml"));
        }
    }
}
