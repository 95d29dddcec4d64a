using McTools.Xrm.Connection.WinForms;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace AccessTemplateMigrator.Tests
{
    public class FormTests : IDisposable
    {
        const string Account = "<entity logicalname='account' displayname='Account' objecttypecode='1' ownershiptype='UserOwned' autocreateaccessteams='true' />";
        /// <summary>
        /// "broken" is not well-formed XML, so loading it throws on connect and the failure event
        /// fires; "empty" has Account but no templates; "named" has one template whose escaped name
        /// the XML parser reads as "R&amp;D &lt;Team&gt;".
        /// </summary>
        readonly FormDriver _driver = new FormDriver(new KeyValuePair<string, string>("broken", "<organization>"),
            new KeyValuePair<string, string>("empty", "<organization>" + Account + "</organization>"),
            new KeyValuePair<string, string>("named", "<organization>" + Account + "<teamtemplate id='33333333-0000-0000-0000-000000000001' "
                + "teamtemplatename='R&amp;D &lt;Team&gt;' objecttypecode='1' defaultaccessrightsmask='1' description='' /></organization>"));
        /// <summary>
        /// A unique folder per test for the files written and picked through dialogs, so tests
        /// never see each other's files.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public FormTests()
        {
            // It must exist before a save dialog or File.WriteAllText puts files in it.
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // Deletes this test's organization copies; the recursive delete then clears whatever
            // the dialogs wrote.
            _driver.Dispose();
            Directory.Delete(_folder, true);
        }

        string BarMessage(int bar)
        {
            // Items[1] is the bar's message label; Items[0] is the dropdown of organizations.
            return _driver.Bar(bar).Items[1].Text;
        }

        string[] Tree()
        {
            // Renders each entity as "Entity: t1, t2"; an entity with no templates gives "Entity:
            // " with a trailing space, as checked further down.
            return _driver.Tree.Nodes.Cast<TreeNode>()
                .Select(n => n.Text + ": " + string.Join(", ", n.Nodes.Cast<TreeNode>().Select(t => t.Text))).ToArray();
        }

        void LoadSource()
        {
            // Templates can only be loaded once a source is connected.
            _driver.Connect(0, _driver.Source);
            _driver.Click("LoadTemplateLabel");
        }

        [Fact]
        public void Start_OpensDisabledWithBothConnectionBars()
        {
            Assert.Equal("Access Team Template Migrator", _driver.Form.Text);
            Assert.False(_driver.Tree.Enabled);
            Assert.False(_driver.Find<Label>("MigrateLabel").Enabled);
            Assert.Equal(2, _driver.Form.Controls.OfType<CrmConnectionStatusBar>().Count());
            Assert.Equal("Source CRM Instance", BarMessage(0));
            Assert.Equal("Target CRM Instance", BarMessage(1));
        }

        [Fact]
        public void Connect_SourceEnablesTheForm_TargetOnlyMarksItsBar()
        {
            // Connecting only the target leaves the tree disabled; the source connection is what
            // enables it.
            _driver.Connect(1, _driver.Target);
            Assert.False(_driver.Tree.Enabled);
            Assert.Equal("Connected to " + _driver.Target, _driver.Bar(1).Items[0].Text);

            _driver.Connect(0, _driver.Source);
            Assert.True(_driver.Tree.Enabled);
            Assert.True(_driver.Find<Label>("MigrateLabel").Enabled);
            // Connecting does not overwrite the bar's caption.
            Assert.Equal("Source CRM Instance", BarMessage(0));
        }

        [Fact]
        public void Connect_BrokenOrganization_ShowsTheReasonAndDropsThatSide()
        {
            // The bar's own failure handler changes only the dropdown text, so the "Error: " text
            // in the message label comes from the form.
            _driver.Connect(0, _driver.Organization("broken"));
            Assert.False(_driver.Tree.Enabled);
            Assert.StartsWith("Error: ", BarMessage(0));
            // The reason after the prefix is the exception message from loading the malformed
            // file, so it is never empty.
            Assert.True(BarMessage(0).Length > "Error: ".Length);

            LoadSource();
            _driver.Connect(1, _driver.Target);
            // A failed connection after a good one on the same bar drops the target, so migrating
            // asks for a target again.
            _driver.Connect(1, _driver.Organization("broken"));
            _driver.Tree.Nodes[0].Checked = true;
            _driver.Click("MigrateLabel");
            Assert.Equal(new[] { "Please connect to target CRM environment" }, _driver.Messages);
        }

        [Fact]
        public void LoadTemplates_ListsUserOwnedEntitiesWithTheirTemplatesCollapsed()
        {
            LoadSource();
            Assert.Equal(new[] { "Account: Account Sales Team, Account Service Team", "Contact: Contact Team", "Project: Project Team" }, Tree());
            // Loading leaves every entity collapsed.
            Assert.All(_driver.Tree.Nodes.Cast<TreeNode>(), n => Assert.False(n.IsExpanded));
        }

        [Fact]
        public void CheckingTheTree_KeepsEntitiesAndTheirTemplatesInStep()
        {
            LoadSource();
            var account = _driver.Tree.Nodes[0];
            // Checking an entity checks all its templates, and unchecking clears them all.
            account.Checked = true;
            Assert.All(account.Nodes.Cast<TreeNode>(), t => Assert.True(t.Checked));
            account.Checked = false;
            Assert.All(account.Nodes.Cast<TreeNode>(), t => Assert.False(t.Checked));

            // An entity becomes checked only when every one of its templates is; unchecking one
            // template unchecks the entity but leaves its sibling checked.
            account.Nodes[0].Checked = true;
            Assert.False(account.Checked);
            account.Nodes[1].Checked = true;
            Assert.True(account.Checked);
            account.Nodes[0].Checked = false;
            Assert.False(account.Checked);
            Assert.True(account.Nodes[1].Checked);

            // With no templates in the source, each user-owned entity is listed with none under it.
            _driver.Connect(0, _driver.Organization("empty"));
            _driver.Click("LoadTemplateLabel");
            // Checking an entity with no templates must not throw.
            _driver.Tree.Nodes[0].Checked = true;
            Assert.Equal(new[] { "Account: " }, Tree());
        }

        [Fact]
        public void Migrate_CreatesOrUpdatesEachCheckedTemplateInTheTarget()
        {
            LoadSource();
            _driver.Connect(1, _driver.Target);
            foreach (TreeNode entity in _driver.Tree.Nodes)
                entity.Checked = true;
            // The failure comes back as one message box whose text the test builds with the form's
            // own Helper.GetErrorMessage, so it doesn't depend on the wording.
            _driver.Click("MigrateImageButton");
            // The target's Project entity has another type code, so its template can't be created there.
            Assert.Equal(new[] { Helper.Helper.GetErrorMessage(new List<Microsoft.Xrm.Sdk.Entity> {
                new Microsoft.Xrm.Sdk.Entity { ["teamtemplatename"] = "Project Team" } }) }, _driver.Messages);

            // Loading the target on the source bar reads back what migration wrote;
            // Organization.Open hands every connection to a file the same in-memory instance.
            _driver.Connect(0, _driver.Target);
            _driver.Click("LoadTemplateButton");
            Assert.Equal(new[] { "Account: Account Sales Team, Account Service Team", "Contact: Contact Team" }, Tree());
            // The Tag holds the template object; the target's existing id shows an update in
            // place, since a create would get a new Guid.
            var updated = (DataClasses.TeamTemplate)_driver.Tree.Nodes[0].Nodes[0].Tag;
            Assert.Equal(new Guid("22222222-0000-0000-0000-000000000001"), updated.TeamTemplateId);
            Assert.Equal(7, updated.DefaultAccessRightsMask);
        }

        [Fact]
        public void Migrate_WithoutTargetOrSelection_SaysWhatIsMissing()
        {
            LoadSource();
            // First no target is connected, then a target but nothing checked; each gives its own
            // message.
            _driver.Click("MigrateLabel");
            _driver.Connect(1, _driver.Target);
            _driver.Click("MigrateLabel");
            Assert.Equal(new[] { "Please connect to target CRM environment", "No Template(s) selected for Export." }, _driver.Messages);
        }

        [Fact]
        public void DownloadTemplateXml_WritesEveryEntityWithAllItsTemplates()
        {
            LoadSource();
            // The path typed into the save dialog that TemplateReferenceLabel opens.
            var file = Path.Combine(_folder, "templates.xml");
            _driver.Files.Enqueue(file);
            _driver.Click("TemplateReferenceLabel");
            Assert.Equal(new[] { "Template xml saved successfully." }, _driver.Messages);
            var entities = XDocument.Load(file).Root.Elements("Entity");
            // Every entity is written, in this order, using logical names rather than display
            // names.
            Assert.Equal(new[] { "account", "contact", "new_project" }, entities.Select(e => (string)e.Attribute("name")));
            var template = entities.First().Descendants("Template").First();
            Assert.Equal("11111111-0000-0000-0000-000000000001", (string)template.Attribute("Id"));
            Assert.Equal("Account Sales Team", (string)template.Element("Name"));
            // The type code is written as plain text inside its element.
            Assert.Equal("1", (string)template.Element("ObjectTypeCode"));

            _driver.Connect(0, _driver.Organization("named"));
            _driver.Click("LoadTemplateLabel");
            file = Path.Combine(_folder, "named.xml");
            _driver.Files.Enqueue(file);
            _driver.Click("TemplateReferenceLabel");
            // The escaped name must survive the write and the read back through
            // MapXmlToTemplatesClass.
            Assert.Equal("R&D <Team>", Helper.Helper.MapXmlToTemplatesClass(file).Single().TeamTemplateName);
        }

        [Fact]
        public void Browse_PutsThePickedFileInItsBoxOrRejectsAWrongExtension()
        {
            LoadSource();
            var zip = Path.Combine(_folder, "solution.zip");
            var xml = Path.Combine(_folder, "templates.xml");
            var other = Path.Combine(_folder, "solution.txt");
            // The files are empty, so the browse step accepts them by extension alone.
            foreach (var file in new[] { zip, xml, other })
                File.WriteAllText(file, "");
            _driver.Files.Enqueue(zip);
            _driver.Click("BrowseSolButton");
            _driver.Files.Enqueue(xml);
            _driver.Click("BrowseXmlButton");
            Assert.Equal(zip, _driver.Find<TextBox>("FileTextBox").Text);
            Assert.Equal(xml, _driver.Find<TextBox>("TemplateXmlTextBox").Text);

            _driver.Files.Enqueue(other);
            _driver.Click("BrowseSolButton");
            _driver.Files.Enqueue(other);
            _driver.Click("BrowseXmlButton");
            // A wrong extension gives a message and clears the box instead of keeping the earlier
            // pick.
            Assert.Equal(new[] { "Please upload a valid CRM Solution.", "Please upload a valid template xml file." }, _driver.Messages);
            Assert.Equal("", _driver.Find<TextBox>("FileTextBox").Text);
            Assert.Equal("", _driver.Find<TextBox>("TemplateXmlTextBox").Text);
        }

        static void MakeZip(string path, params string[] entries)
        {
            // customizations.xml holds three template ids: two from the source and one unknown to
            // it; every other entry holds only "<x/>", and which entries exist decides whether the
            // zip counts as a solution.
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
                foreach (var entry in entries)
                    using (var writer = new StreamWriter(zip.CreateEntry(entry).Open()))
                        writer.Write(entry == "customizations.xml" ? "<ImportExportXml><EntityRelationships>"
                            + "<TeamTemplateId>{11111111-0000-0000-0000-000000000001}</TeamTemplateId>"
                            + "<TeamTemplateId>{11111111-0000-0000-0000-000000000004}</TeamTemplateId>"
                            + "<TeamTemplateId>{99999999-0000-0000-0000-000000000009}</TeamTemplateId>"
                            + "</EntityRelationships></ImportExportXml>" : "<x/>");
        }

        [Fact]
        public void UpdateTemplateReference_ReplacesEachKnownIdWithTheTargetsId()
        {
            var solution = Path.Combine(_folder, "solution.zip");
            var templates = Path.Combine(_folder, "templates.xml");
            var updated = Path.Combine(_folder, "updated.zip");
            MakeZip(solution, "customizations.xml", "solution.xml", "[Content_Types].xml");
            LoadSource();
            _driver.Connect(1, _driver.Target);
            // One path per dialog, in opening order: save the template xml, pick the solution,
            // pick that xml again, save the updated zip.
            foreach (var file in new[] { templates, solution, templates, updated })
                _driver.Files.Enqueue(file);
            // The control name is used exactly as it is spelled.
            _driver.Click("DownloaImageButton");
            _driver.Click("BrowseSolButton");
            _driver.Click("BrowseXmlButton");
            _driver.Click("UpdateReferenceLabel");

            // Only the download shows a message; the update ends without one.
            Assert.Equal(new[] { "Template xml saved successfully." }, _driver.Messages);
            using (var zip = ZipFile.OpenRead(updated))
            {
                // Reads the ids in document order so they match up with the list the zip was built
                // from.
                var ids = XDocument.Load(zip.GetEntry("customizations.xml").Open()).Descendants("TeamTemplateId").Select(i => i.Value);
                // Project Team has no template in the target, and the last id is not in the template xml.
                Assert.Equal(new[] { "{22222222-0000-0000-0000-000000000001}", "{11111111-0000-0000-0000-000000000004}",
                    "{99999999-0000-0000-0000-000000000009}" }, ids);
            }
        }

        [Fact]
        public void UpdateTemplateReference_StopsAtEachMissingOrInvalidInput()
        {
            var notSolution = Path.Combine(_folder, "other.zip");
            var solution = Path.Combine(_folder, "solution.zip");
            var templates = Path.Combine(_folder, "templates.xml");
            // This zip lacks [Content_Types].xml, which is what makes it fail as a solution below.
            MakeZip(notSolution, "customizations.xml", "solution.xml");
            MakeZip(solution, "customizations.xml", "solution.xml", "[Content_Types].xml");
            // A root with no templates, rejected once every other input passes.
            File.WriteAllText(templates, "<Templates/>");
            _driver.Connect(0, _driver.Source);

            // Each click adds one input, so the messages show the checks in order: solution path,
            // template xml path, target connection, solution contents, xml contents.
            _driver.Click("UpdateImageButton");
            _driver.Find<TextBox>("FileTextBox").Text = notSolution;
            _driver.Click("UpdateImageButton");
            _driver.Find<TextBox>("TemplateXmlTextBox").Text = templates;
            _driver.Click("UpdateImageButton");
            _driver.Connect(1, _driver.Target);
            _driver.Click("UpdateImageButton");
            _driver.Find<TextBox>("FileTextBox").Text = solution;
            _driver.Click("UpdateImageButton");
            Assert.Equal(new[] { "Please selection a CRM solution file.", "Please select Template Xml file.",
                "Please connect to Target CRM Instance.", "File upload is not valid CRM solution", "Xml file provided is invalid." }, _driver.Messages);
        }
    }
}
