/*
 * Static conversions and file checks for moving team templates between CRM organizations.
 * Templates read from CRM become TeamTemplate objects, which GetTemplateXml turns into Template
 * elements and MapXmlToTemplatesClass reads back from a saved file. MapTemplateToCrmEntity goes
 * the other way, building entities to create in the target. CheckIfValidSolution and
 * CheckForValidTemplateFile return an error message or null. UpdateSolutionReference then unpacks
 * a solution zip, swaps each TeamTemplateId that matches a source template for the id of the
 * same-named template in the target, and returns the extracted folder.
 */
using AccessTemplateMigrator.DataClasses;
using Microsoft.Xrm.Sdk;
using System.Collections.Generic;
using System.IO.Compression;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System;
using System.Xml.Linq;

namespace AccessTemplateMigrator.Helper
{
    class Helper
    {
        /// <summary>
        /// Maps each retrieved teamtemplate record one to one, keeping the collection's order; a
        /// missing int attribute reads as 0 through GetAttributeValue, and a missing string reads
        /// as null.
        /// </summary>
        internal static IList<TeamTemplate> MapCrmEntityToTeamTemplateClass(EntityCollection crmTemplates)
        {
            var templates = new List<TeamTemplate>();
            TeamTemplate template;
            foreach (var ent in crmTemplates.Entities)
            {
                template = new TeamTemplate()
                {
                    TeamTemplateId = ent.Id,
                    TeamTemplateDescription = ent.GetAttributeValue<string>("description"),
                    DefaultAccessRightsMask = ent.GetAttributeValue<int>("defaultaccessrightsmask"),
                    ObjectTypeCode = ent.GetAttributeValue<int>("objecttypecode"),
                    TeamTemplateName = ent.GetAttributeValue<string>("teamtemplatename")
                };
                templates.Add(template);
            }
            return templates;
        }

        internal static Entity MapTemplateToCrmEntity(TeamTemplate template)
        {
            var templateEntity = new Entity(TeamTemplate.LogicalName);
            // A null description is stored as an empty string, so the attribute is always present.
            templateEntity.Attributes.Add("description", template.TeamTemplateDescription == null ? string.Empty : template.TeamTemplateDescription);
            templateEntity.Attributes.Add("defaultaccessrightsmask", template.DefaultAccessRightsMask);
            templateEntity.Attributes.Add("objecttypecode", template.ObjectTypeCode);
            templateEntity.Attributes.Add("teamtemplatename", template.TeamTemplateName);
            // "logicalname" is not a teamtemplate column; it carries the target entity's logical
            // name to CreateTemplates, which removes it before sending the request and uses it to
            // turn on access teams.
            templateEntity.Attributes.Add("logicalname", template.EntityName);
            return templateEntity;
        }

        /// <summary>
        /// Adds one "Name : ..." line for each failed entity after a heading line; an empty list
        /// returns only the heading.
        /// </summary>
        internal static string GetErrorMessage(List<Entity> failedTemplates)
        {
            var message = new StringBuilder();
            message.Append(string.Format("The following template(s) failed to create/ update in target env. {0}", Environment.NewLine));
            foreach(var ent in failedTemplates)
            {
                message.Append(string.Format("Name : {0}{1}", ent.GetAttributeValue<string>("teamtemplatename"), Environment.NewLine));
            }
            return message.ToString();
        }

        /// <summary>
        /// Returns null when the file exists and the zip holds entries named customizations.xml,
        /// solution.xml and [Content_Types].xml, matched by file name only, ignoring case and
        /// folder. For example, a zip without solution.xml yields "File upload is not valid CRM
        /// solution". A file that exists but is not a zip makes ZipFile.OpenRead throw instead of
        /// returning a message.
        /// </summary>
        internal static string CheckIfValidSolution(string zipFilePath)
        {
            string exceptionMessage = null;
            bool isCustomizationsExists= false;
            bool isSolutionExists= false;
            bool isContentTypesExists = false;

            if (!File.Exists(zipFilePath))
            {
                exceptionMessage = "Invalid CRM Solution File Path.";
                return exceptionMessage;
            }

            using (ZipArchive archive = ZipFile.OpenRead(zipFilePath))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    if(entry.Name.Equals("customizations.xml",StringComparison.OrdinalIgnoreCase))
                    {
                        isCustomizationsExists = true;
                    }
                    else if(entry.Name.Equals("solution.xml", StringComparison.OrdinalIgnoreCase))
                    {
                        isSolutionExists = true;
                    }else if(entry.Name.Equals("[Content_Types].xml", StringComparison.OrdinalIgnoreCase))
                    {
                        isContentTypesExists = true;
                    }
                }
            }
            if(!isCustomizationsExists || !isSolutionExists || !isContentTypesExists)
            {
                exceptionMessage = "File upload is not valid CRM solution";
            }
            return exceptionMessage;
        }

        /// <summary>
        /// The name is XML-escaped, and no root element is added, so the caller
        /// must wrap this output in a TemplateXml root for CheckForValidTemplateFile to accept it.
        /// </summary>
        internal static string GetTemplateXml(List<TeamTemplate> templates)
        {
            // Each template becomes a Template element with its id as an attribute and Name,
            // ObjectTypeCode and AccessRights children; for example, type code 1 with mask 3 gives
            // <ObjectTypeCode>1</ObjectTypeCode><AccessRights>3</AccessRights>.
            var templateXml = new StringBuilder();
            foreach(var template in templates)
            {
                templateXml.Append(string.Format("<Template Id='{0}'>",template.TeamTemplateId));
                templateXml.Append(string.Format("<Name>{0}</Name>", SecurityElement.Escape(template.TeamTemplateName)));
                templateXml.Append(string.Format("<ObjectTypeCode>{0}</ObjectTypeCode>", template.ObjectTypeCode));
                templateXml.Append(string.Format("<AccessRights>{0}</AccessRights>", template.DefaultAccessRightsMask));
                templateXml.Append("</Template>");
            }
            return templateXml.ToString();
        }

        /// <summary>
        /// Reads every Template element at any depth, taking the Id attribute, Name and
        /// ObjectTypeCode. AccessRights is not read, so DefaultAccessRightsMask keeps its default.
        /// A missing Id, Name or ObjectTypeCode, or a code that is not a number, throws.
        /// </summary>
        internal static List<TeamTemplate> MapXmlToTemplatesClass(string templateFilePath)
        {
            var templates = new List<TeamTemplate>();
            XDocument doc = XDocument.Load(templateFilePath);
            IEnumerable<XElement> nodes = doc.Descendants("Template");
            TeamTemplate template;
            foreach(var node in nodes)
            {
                template = new TeamTemplate();
                template.TeamTemplateId = Guid.Parse(node.Attribute("Id").Value);
                template.ObjectTypeCode = int.Parse(node.Element("ObjectTypeCode").Value);
                template.TeamTemplateName = node.Element("Name").Value;
                templates.Add(template);
            }
            return templates;
        }

        /// <summary>
        /// Checks only that the file exists and that its root element is TemplateXml; the Template
        /// children are not checked. XDocument.Load throws on a file that is not well-formed XML.
        /// </summary>
        internal static string CheckForValidTemplateFile(string filePath)
        {
            string exceptionMessage = null;
            if (!File.Exists(filePath))
            {
                exceptionMessage = "Template file path selected is invalid";
                return exceptionMessage;
            }
            XDocument doc = XDocument.Load(filePath);
            if(doc.Element("TemplateXml") == null)
            {
                exceptionMessage = "Xml file provided is invalid.";
            }
            return exceptionMessage;
        }

        internal static string UpdateSolutionReference(string zipFilePath, string filePath, IOrganizationService targetService)
        {
            var sourceTeamTemplates = MapXmlToTemplatesClass(filePath);
            // The work folder Xrm.TemplateSolution is created next to the zip. An existing folder
            // is emptied first, because ExtractToDirectory throws when a file it extracts already
            // exists.
            var dirPath = Path.Combine(Path.GetDirectoryName(zipFilePath), "Xrm.TemplateSolution");
            var dir = default(DirectoryInfo);
            if (!Directory.Exists(dirPath))
            {
                dir = Directory.CreateDirectory(dirPath);
            }
            else
            {
                dir = new DirectoryInfo(dirPath); 
                dir.GetFiles().ToList().ForEach(f => File.Delete(f.FullName));
                dir.GetDirectories().ToList().ForEach(d => Directory.Delete(d.FullName, true));
            }
            ZipFile.ExtractToDirectory(zipFilePath, dirPath);
            // Only files at the top level of the extracted folder are scanned, so a
            // customizations.xml inside a subfolder stays unchanged.
            dir.GetFiles().ToList().ForEach(file => {
                if (file.Name.Equals("customizations.xml", StringComparison.OrdinalIgnoreCase))
                {
                    using var fileStream = file.OpenRead();
                    XDocument doc = XDocument.Load(file.FullName);
                    // Every TeamTemplateId element at any depth is considered. An id with no
                    // matching source template, or whose template has no target template with the
                    // same name and type code, is left as it is.
                    IEnumerable<XElement> nodes = doc.Descendants("TeamTemplateId");
                    TeamTemplate template;
                    Entity targetTemplate;
                    foreach (var node in nodes)
                    {
                        var id = node.Value;
                        // SingleOrDefault throws if two source templates share the id, and
                        // Guid.Parse throws on an element value that is not a GUID.
                        template = sourceTeamTemplates.SingleOrDefault(s => s.TeamTemplateId.Equals(Guid.Parse(id)));
                        if (template != null)
                        {
                            targetTemplate = XrmHelper.GetExistingTemplate(template.TeamTemplateName, template.ObjectTypeCode, targetService);
                            if (targetTemplate != null)
                            {
                                // The "b" format writes the target id in lowercase inside braces.
                                node.Value = targetTemplate.Id.ToString("b");
                            }
                        }
                    }
                    // The read stream is closed before Save, so the file is not held open while it
                    // is overwritten.
                    fileStream.Close();
                    doc.Save(file.FullName, SaveOptions.None);
                }
            });
            // Returns the extracted folder holding the edited customizations.xml, not a zip file.
            return dirPath;
        }
    }
}
