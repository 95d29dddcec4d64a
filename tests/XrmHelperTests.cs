/*
 * Checks that creating templates in a target organization carries on past a failing template,
 * returns the failed entities in input order, and that the error message names each failed
 * template.
 */
using AccessTemplateMigrator.DataClasses;
using AccessTemplateMigrator.Helper;
using CrmStandIn;
using Microsoft.Xrm.Sdk;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace AccessTemplateMigrator.Tests
{
    public class XrmHelperTests
    {
        /// <summary>
        /// Builds the input through Helper.MapTemplateToCrmEntity, so it has the same shape as
        /// mapped templates.
        /// </summary>
        static Entity Template(string name, int objectTypeCode, string entityName)
        {
            return Helper.Helper.MapTemplateToCrmEntity(new TeamTemplate { TeamTemplateName = name, ObjectTypeCode = objectTypeCode, EntityName = entityName });
        }

        [Fact]
        public void CreateTemplates_TriesEveryTemplateAndReturnsEachThatFailed()
        {
            // The test opens a copy named by a new GUID rather than the fixture target.xml itself,
            // and deletes the copy once it is opened.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            File.Copy(Path.Combine(FormDriver.Folder, "target.xml"), file);
            var target = Organization.Open(file);
            File.Delete(file);

            // The target has no entity with type code 10001.
            var failed = XrmHelper.CreateTemplates(new List<Entity> {
                Template("Project Team", 10001, "new_project"), Template("Contact Team", 2, "contact"), Template("Project Leads", 10001, "new_project") }, target);

            Assert.Equal(new[] { "Project Team", "Project Leads" }, failed.Select(f => f.GetAttributeValue<string>("teamtemplatename")));
            // Contact Team was created even though the template before it failed.
            Assert.NotNull(XrmHelper.GetExistingTemplate("Contact Team", 2, target));
            // Each failed name is followed by a newline, including the last one.
            Assert.Equal(string.Format("The following template(s) failed to create/ update in target env. {0}Name : Project Team{0}Name : Project Leads{0}",
                Environment.NewLine), Helper.Helper.GetErrorMessage(failed));
        }
    }
}
