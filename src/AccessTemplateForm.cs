/*
 * Loads team templates from the source service ("sService") into a two-level checkable tree, with
 * one root node per entity and one leaf per template; it then copies the checked templates to the
 * target service ("tService"). It can also export every loaded template as XML, and rewrite a
 * solution zip from a chosen template XML file. The tree nodes' Tag values carry the CrmEntity and
 * TeamTemplate objects, which Save and DownloadXml_Click read back, so both act on whatever the
 * last load produced. Each service call goes through a delegate's BeginInvoke followed at once by
 * EndInvoke, so the handler waits for the result before it continues.
 */
using AccessTemplateMigrator.DataClasses;
using AccessTemplateMigrator.Helper;
using Microsoft.Xrm.Sdk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace AccessTemplateMigrator
{
    public partial class AccessTemplateForm : Form
    {
        /// <summary>
        /// Built in Form_Init with this form; it is asked for services by the keys "sService" and
        /// "tService", and a null target service is treated as not connected.
        /// </summary>
        private CrmConnector _crmConnector = null;

        public AccessTemplateForm()
        {
            InitializeComponent();
            Form_Init();
        }

        /// <summary>
        /// The connector is created and loaded before the AfterCheck handler is attached, so it
        /// exists before any click handler can use it.
        /// </summary>
        private void Form_Init()
        {
            _crmConnector = new CrmConnector(this);
            _crmConnector.LoadConnector();
            this.TemplateTreeView.AfterCheck += TemplateTreeView_AfterCheck;
        }

        /// <summary>
        /// EndInvoke waits for GetAccessTemplatesEntityWise to finish, so the tree is rebuilt from
        /// the returned list and the progress panel is hidden only afterwards; an exception from
        /// the helper is rethrown at EndInvoke, before CreateTree and HideProgress run.
        /// </summary>
        internal void LoadTeamTemplates()
        {
            ShowProgress("Retrieving Team Templates from source instance...");
            LoadTeamTemplateDelegate templateDelegate = XrmHelper.GetAccessTemplatesEntityWise;
            IAsyncResult result = templateDelegate.BeginInvoke(_crmConnector.GetService("sService"), null, null);

            var entitiesWithTemplates = templateDelegate.EndInvoke(result);
            CreateTree(entitiesWithTemplates);
            HideProgress();
        }

        /// <summary>
        /// The tree is cleared and rebuilt from the list; for example, two entities with 3 and 0
        /// templates give two root nodes, the first with three leaves and the second with none, all
        /// shown collapsed.
        /// </summary>
        private void CreateTree(IList<CrmEntity> entitiesWithTemplates)
        {
            this.TemplateTreeView.Nodes.Clear();
            TreeNode tr;
            TreeNode tr1;

            foreach (CrmEntity crmEntity in entitiesWithTemplates)
            {
                tr = new TreeNode(crmEntity.DisplayName);
                tr.Tag = crmEntity;

                foreach (TeamTemplate template in crmEntity.Templates)
                {
                    tr1 = new TreeNode(template.TeamTemplateName);
                    tr1.Tag = template;
                    tr.Nodes.Add(tr1);
                }

                this.TemplateTreeView.Nodes.Add(tr);
            }

            this.TemplateTreeView.CollapseAll();
        }

        /// <summary>
        /// One flag toggles every action control; the update controls sit inside SolutionBox, so
        /// they follow its Enabled state.
        /// </summary>
        internal void EnableDisableForm(bool enable)
        {
            SolutionBox.Enabled = DownloaImageButton.Enabled = TemplateReferenceLabel.Enabled = enable;
            TemplateTreeView.Enabled = ContentGroupBox.Enabled = LoadTemplateButton.Enabled = LoadTemplateLabel.Enabled = MigrateImageButton.Enabled = MigrateLabel.Enabled = enable;
        }

        private void ShowProgress(string message)
        {
            this.ProgressPanel.Show();
            this.ProgressLabel.Text = message;
        }

        private void HideProgress()
        {
            this.ProgressPanel.Hide();
        }

        /// <summary>
        /// Only the template leaves' Checked state counts; the entity nodes supply only their
        /// LogicalName, which is written into each selected TeamTemplate before it is mapped to an
        /// Entity.
        /// </summary>
        private void Save()
        {
            List<Entity> templates = new List<Entity>();
            for (int i = 0; i < TemplateTreeView.Nodes.Count; i++)
            {
                TreeNode tr = TemplateTreeView.Nodes[i];
                CrmEntity crmEntity = (CrmEntity)tr.Tag;
                for (int j = 0; j < tr.Nodes.Count; j++)
                {
                    TreeNode tr1 = tr.Nodes[j];
                    if (tr1.Tag is TeamTemplate && tr1.Checked)
                    {
                        TeamTemplate template = (TeamTemplate)tr1.Tag;
                        template.EntityName = crmEntity.LogicalName;
                        templates.Add(Helper.Helper.MapTemplateToCrmEntity(template));
                    }
                }
            }

            // With nothing selected, no progress panel is shown and nothing is sent to the target.
            if (templates.Count == 0)
            {
                MessageBox.Show("No Template(s) selected for Export.");
                return;
            }

            ShowProgress("Creating Templates in Target Environment....");
            CreateTemplatesDelegate createTemplates = XrmHelper.CreateTemplates;
            IAsyncResult result = createTemplates.BeginInvoke(templates, _crmConnector.GetService("tService"), null, null);

            // The helper returns the entities that failed to create; any failure gives one
            // combined error message, while successes are not reported.
            var failed = createTemplates.EndInvoke(result);
            if (failed.Count > 0)
                MessageBox.Show(Helper.Helper.GetErrorMessage(failed), "Error!");

            HideProgress();
        }

        private void LoadTemplateButton_Click(object sender, EventArgs e)
        {
            LoadTeamTemplates();
        }

        /// <summary>
        /// While this handler sets Checked on other nodes, it detaches itself, because each of
        /// those assignments would raise AfterCheck again and recurse; it reattaches at the end.
        /// </summary>
        private void TemplateTreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Action != TreeViewAction.Expand && e.Action != TreeViewAction.Collapse)
            {
                TemplateTreeView.AfterCheck -= new TreeViewEventHandler(TemplateTreeView_AfterCheck);

                // A node with a parent is a template leaf under its entity node; an entity node,
                // with or without templates, goes to the else branch.
                if (e.Node.Parent != null)
                {
                    TreeNode parent = e.Node.Parent;
                    // The parent stays checked only if every sibling is checked; for example, with
                    // three templates, checking the third while the other two are checked leaves
                    // the parent checked, but one unchecked sibling resets it to false.
                    if (e.Node.Checked)
                    {
                        parent.Checked = true;
                        for (int i = 0; i < parent.Nodes.Count; i++)
                        {
                            TreeNode child = parent.Nodes[i];
                            if (!child.Checked)
                                parent.Checked = false;
                        }
                    }
                    else
                        parent.Checked = false;
                }
                else
                {
                    // Checking an entity checks all its templates, and unchecking it unchecks
                    // them.
                    for (int i = 0; i < e.Node.Nodes.Count; i++)
                    {
                        TreeNode child = e.Node.Nodes[i];
                        child.Checked = e.Node.Checked;
                    }
                }
                TemplateTreeView.AfterCheck += new TreeViewEventHandler(TemplateTreeView_AfterCheck);
            }
        }

        /// <summary>
        /// Migration needs a target service; without one, Save is not called.
        /// </summary>
        private void MigrateButton_Click(object sender, EventArgs e)
        {
            if (_crmConnector.GetService("tService") == null)
                MessageBox.Show("Please connect to target CRM environment", "Error!");
            else
                Save();
        }

        /// <summary>
        /// Both Browse buttons share this handler, which branches on the sender's Name, so those
        /// strings must match the designer names; the EndsWith checks are case-sensitive, so a name
        /// ending in ".ZIP" is rejected.
        /// </summary>
        private void BrowseButton_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;

            OpenFileDialog of = new OpenFileDialog();

            switch (btn.Name)
            {
                case "BrowseSolButton":
                    of.InitialDirectory = @"c:\";
                    of.Filter = "zip files (*.zip)|*.zip";
                    of.FilterIndex = 2;
                    of.RestoreDirectory = true;

                    if (of.ShowDialog() == DialogResult.OK)
                    {
                        if (!of.FileName.EndsWith(".zip"))
                        {
                            MessageBox.Show("Please upload a valid CRM Solution.", "Error!");
                            // Clearing the path makes the empty check in
                            // UpdateSolutionReference_Click stop a later update.
                            this.FileTextBox.Text = null;
                        }
                        else
                            this.FileTextBox.Text = of.FileName;
                    }
                    break;

                case "BrowseXmlButton":
                    of.InitialDirectory = @"c:\";
                    of.Filter = "xml files (*.xml)|*.xml";
                    of.FilterIndex = 2;
                    of.RestoreDirectory = true;
                    if (of.ShowDialog() == DialogResult.OK)
                    {
                        if (!of.FileName.EndsWith(".xml"))
                        {
                            MessageBox.Show("Please upload a valid template xml file.", "Error!");
                            this.TemplateXmlTextBox.Text = null;
                        }
                        else
                            this.TemplateXmlTextBox.Text = of.FileName;
                    }
                    break;
            }
        }

        /// <summary>
        /// Every entity in the tree is written, checked or not, as &lt;Entity
        /// name='…'&gt;&lt;Templates&gt;…&lt;/Templates&gt;&lt;/Entity&gt; inside a
        /// &lt;TemplateXml&gt; root, with the template markup from Helper.GetTemplateXml; an empty
        /// tree yields just the empty root element.
        /// </summary>
        private void DownloadXml_Click(object sender, EventArgs e)
        {
            var sf = new SaveFileDialog();
            sf.FileName = @"TeamTemplate.xml";
            sf.Filter = "Xml files (*.xml)|*.xml";
            sf.InitialDirectory = @"c:\";

            if (sf.ShowDialog() == DialogResult.OK)
            {
                StringBuilder xml = new StringBuilder();
                xml.Append("<TemplateXml>");
                for (int i = 0; i < TemplateTreeView.Nodes.Count; i++)
                {
                    TreeNode tr = TemplateTreeView.Nodes[i];
                    CrmEntity crmEntity = (CrmEntity)tr.Tag;

                    xml.Append(string.Format("<Entity name='{0}'>", crmEntity.LogicalName));
                    xml.Append("<Templates>");
                    xml.Append(Helper.Helper.GetTemplateXml(crmEntity.Templates.ToList()));
                    xml.Append("</Templates>");
                    xml.Append("</Entity>");
                }

                xml.Append("</TemplateXml>");

                // StreamWriter replaces any existing file at the chosen path.
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(sf.FileName))
                {
                    sw.Write(xml.ToString());
                }

                MessageBox.Show("Template xml saved successfully.", "Success!");
            }
        }

        /// <summary>
        /// The checks run in order (solution path, XML path, target connection, solution validity,
        /// then template file validity), and the first to fail shows its message; the validators
        /// signal success with a null or empty string.
        /// </summary>
        private void UpdateSolutionReference_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(FileTextBox.Text))
            {
                MessageBox.Show("Please selection a CRM solution file.", "Error!");
                return;
            }
            if (string.IsNullOrEmpty(TemplateXmlTextBox.Text))
            {
                MessageBox.Show("Please select Template Xml file.", "Error!");
                return;
            }

            if (_crmConnector.GetService("tService") == null)
            {
                MessageBox.Show("Please connect to Target CRM Instance.", "Error!");
                return;
            }

            string validationMessage = Helper.Helper.CheckIfValidSolution(FileTextBox.Text);
            if (!string.IsNullOrEmpty(validationMessage))
            {
                MessageBox.Show(validationMessage, "Error!");
                return;
            }

            validationMessage = Helper.Helper.CheckForValidTemplateFile(TemplateXmlTextBox.Text);
            if (!string.IsNullOrEmpty(validationMessage))
            {
                MessageBox.Show(validationMessage, "Error!");
                return;
            }

            ShowProgress("Updating Solution Reference...");
            UpdateSolutionReferenceDelegate updateSolution = Helper.Helper.UpdateSolutionReference;
            IAsyncResult result = updateSolution.BeginInvoke(FileTextBox.Text, TemplateXmlTextBox.Text, _crmConnector.GetService("tService"), null, null);
            // The helper returns a directory path, which becomes the source folder for the output
            // zip.
            string path = updateSolution.EndInvoke(result);

            SaveFileDialog saveFile = new SaveFileDialog();
            saveFile.FileName = @"Updated_Template_Solution.zip";
            saveFile.Filter = "compressed files (*.zip)|*.zip";
            saveFile.InitialDirectory = @"c:\";

            if (saveFile.ShowDialog() == DialogResult.OK)
            {
                // ZipFile.CreateFromDirectory throws if the destination file already exists, so an
                // existing file is deleted first; if the dialog is cancelled, nothing is written,
                // but the progress panel is still hidden.
                if (System.IO.File.Exists(saveFile.FileName))
                    System.IO.File.Delete(saveFile.FileName);

                System.IO.Compression.ZipFile.CreateFromDirectory(path, saveFile.FileName);
            }

            HideProgress();
        }

        #region Delegates

        /// <summary>
        /// These signatures match the helper methods they wrap, which lets the handlers call them
        /// through BeginInvoke and EndInvoke.
        /// </summary>
        internal delegate IList<CrmEntity> LoadTeamTemplateDelegate(IOrganizationService service);
        internal delegate List<Entity> CreateTemplatesDelegate(List<Entity> templates, IOrganizationService service);
        internal delegate string UpdateSolutionReferenceDelegate(string zipFilePath, string xmlFilePath,
                                                                 IOrganizationService service);
        #endregion
    }
}
