/*
 * Reads and writes team templates through an organization service. GetAccessTemplatesEntityWise
 * fetches every teamtemplate, maps the records through Helper, and groups them under metadata for
 * their user-owned entities. CreateTemplates sends one ExecuteMultiple batch. It updates templates
 * already in the target, found by name and type code through GetExistingTemplate, and creates the
 * rest after turning on access teams for their entity. It returns the entities whose requests
 * faulted.
 */
using AccessTemplateMigrator.DataClasses;
using Microsoft.Crm.Sdk.Messages;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk.Metadata;
using Microsoft.Xrm.Sdk.Metadata.Query;
using Microsoft.Xrm.Sdk.Query;
using System.Collections.Generic;
using System.Linq;
using System.Security;

namespace AccessTemplateMigrator.Helper
{
    class XrmHelper
    {
        /// <summary>
        /// A template whose type code has no user-owned entity in the metadata result is dropped,
        /// because only returned entities receive a list. Each entity's Templates list holds every
        /// template with that type code.
        /// </summary>
        internal static IList<CrmEntity> GetAccessTemplatesEntityWise(IOrganizationService service)
        {
            string query = @"<fetch version='1.0' output-format='xml-platform' mapping='logical' distinct='true'>
                              <entity name='teamtemplate'>
                              </entity>
                            </fetch>";
            var allTemplates = service.RetrieveMultiple(new FetchExpression(query));
            var templates = Helper.MapCrmEntityToTeamTemplateClass(allTemplates);
            // The codes are passed with duplicates, one per template, so each repeated code adds
            // another OR condition below.
            var entities = GetEntitiesByTypeCode(templates.Select(t => t.ObjectTypeCode).ToList(), service);
            foreach (var entity in entities)
            {
                entity.Templates = templates.Where(t => t.ObjectTypeCode == entity.ObjectTypeCode).ToList();
            }
            return entities;
        }

        internal static IList<CrmEntity> GetEntitiesByTypeCode(IList<int> objectTypeCodes, IOrganizationService service)
        {
            List<CrmEntity> crmEntities = new List<CrmEntity>();
            MetadataFilterExpression entityFilter = new MetadataFilterExpression(LogicalOperator.And);
            // Builds a two-level filter: OwnershipType must be UserOwned, and ObjectTypeCode must
            // equal one of the given codes. For example, codes 1 and 2 give UserOwned AND (code =
            // 1 OR code = 2).
            entityFilter.Conditions.Add(new MetadataConditionExpression("OwnershipType", MetadataConditionOperator.Equals, OwnershipTypes.UserOwned));
             
            MetadataFilterExpression typeFilter = new MetadataFilterExpression();
            typeFilter.FilterOperator = LogicalOperator.Or;
            foreach (var objectTypeCode in objectTypeCodes)
            {
                typeFilter.Conditions.Add(new MetadataConditionExpression("ObjectTypeCode", MetadataConditionOperator.Equals, objectTypeCode));
            }
            entityFilter.Filters.Add(typeFilter);

            MetadataPropertiesExpression properties = new MetadataPropertiesExpression()
            {
                AllProperties = false
            };
            // Only DisplayName and ObjectTypeCode are requested, because AllProperties is false.
            properties.PropertyNames.Add("DisplayName");
            properties.PropertyNames.Add("ObjectTypeCode");

            var entityQueryExpression = new EntityQueryExpression()
            {
                Criteria = entityFilter,
                Properties = properties
            };

            var retrieveMetadataChangesRequest = new RetrieveMetadataChangesRequest
            {
                Query = entityQueryExpression
            };
            var response = (RetrieveMetadataChangesResponse)service.Execute(retrieveMetadataChangesRequest);
            CrmEntity crmEntity;
            foreach (var entityMetadata in response.EntityMetadata)
            {
                crmEntity = new CrmEntity()
                {
                    LogicalName = entityMetadata.LogicalName,
                    ObjectTypeCode = entityMetadata.ObjectTypeCode.Value,
                    DisplayName = entityMetadata.DisplayName.LocalizedLabels[0].Label,
                };
                crmEntities.Add(crmEntity);
            }
            return crmEntities;
        }

        /// <summary>
        /// Each entity is checked against the target one at a time through GetExistingTemplate
        /// while the batch is built. The service therefore gets one query per template, plus any
        /// metadata updates and publishes, before the single batch call.
        /// </summary>
        internal static List<Entity> CreateTemplates(List<Entity> entitiesToCreate, IOrganizationService service)
        {
            var failedTemplates = new List<Entity>();
            var reqExecuteMultiple = new ExecuteMultipleRequest();
            // With ContinueOnError true the batch goes on past a fault, so every request is tried
            // and every failure is reported.
            reqExecuteMultiple.Settings = new ExecuteMultipleSettings { ContinueOnError = true, ReturnResponses = true };
            reqExecuteMultiple.Requests = new OrganizationRequestCollection();

            entitiesToCreate.ForEach(s => {
                var logicalName = s.GetAttributeValue<string>("logicalname");
                // The helper "logicalname" attribute is removed before the entity goes into a
                // request, because teamtemplate has no such column; this changes the entities in
                // the caller's list.
                s.Attributes.Remove("logicalname");
                var entity = XrmHelper.GetExistingTemplate(s.GetAttributeValue<string>("teamtemplatename"), s.GetAttributeValue<int>("objecttypecode"), service);
                if (entity != null)
                {
                    // Giving the entity the existing record's id makes the request update that
                    // template instead of adding a second one with the same name and type code.
                    s.Id = entity.Id;
                    var req = new UpdateRequest { Target = s };
                    reqExecuteMultiple.Requests.Add(req);
                }
                else
                {
                    // Access teams are turned on, and the entity published, while the batch is
                    // still being built, so the entity already allows them when the create runs.
                    XrmHelper.EnableAccessTeamsForEntity(logicalName, service);
                    reqExecuteMultiple.Requests.Add(new CreateRequest { Target = s });
                }
            });
            var response = (ExecuteMultipleResponse)service.Execute(reqExecuteMultiple);
            foreach(var resp in response.Responses)
            {
                if(resp.Fault != null)
                {
                    // RequestIndex ties each faulted response back to its request, so the failed
                    // entity can be taken from that request's Target.
                    var request = reqExecuteMultiple.Requests.ElementAt(resp.RequestIndex);
                   
                    failedTemplates.Add(request is CreateRequest ? ((CreateRequest)request).Target : ((UpdateRequest)request).Target);
                }
            }
            return failedTemplates;
        }

        /// <summary>
        /// Publishes the customizations of a single entity, named by its logical name, so the
        /// AutoCreateAccessTeams change set in EnableAccessTeamsForEntity takes effect.
        /// </summary>
        static void PublishEntity(string logicalName, IOrganizationService service)
        {
            string parameterXml =
            string.Format(@"<importexportxml>
                                 <entities>
                                  <entity>{0}</entity>
                                 </entities>
                                </importexportxml>", logicalName);

            var request = new PublishXmlRequest
            {
                ParameterXml = parameterXml
            };
            service.Execute(request);
        }

        private static void EnableAccessTeamsForEntity(string logicalName, IOrganizationService service)
        {
            var req = new RetrieveEntityRequest()
            {
                LogicalName = logicalName,
                EntityFilters = EntityFilters.Entity
            };
            var resp = (RetrieveEntityResponse)service.Execute(req);
            // Only an entity whose AutoCreateAccessTeams is not already true is updated and
            // published; an unset value counts as false.
            if (resp.EntityMetadata.AutoCreateAccessTeams.HasValue && resp.EntityMetadata.AutoCreateAccessTeams.Value)
            {

            }
            else
            {
                // The retrieved metadata is sent back whole, with only this flag changed.
                resp.EntityMetadata.AutoCreateAccessTeams = true;
                var update = new UpdateEntityRequest()
                {
                    Entity = resp.EntityMetadata
                };
                service.Execute(update);
                PublishEntity(logicalName, service);
            }
        }

        /// <summary>
        /// Looks up a template by exact name and type code and returns the first match or null. The
        /// name is XML-escaped before it goes into the FetchXML, so a quote or ampersand does not
        /// break the query; for example, an apostrophe becomes &amp;apos; inside value='...'.
        /// </summary>
        internal static Entity GetExistingTemplate(string templateName, int objectTypeCode, IOrganizationService service)
        {
            string query = string.Format(@"<fetch version='1.0' output-format='xml-platform' mapping='logical' distinct='false'>
                                                  <entity name='teamtemplate'>
                                                    <attribute name='teamtemplatename' />
                                                    <attribute name='objecttypecode' />
                                                    <attribute name='defaultaccessrightsmask' />
                                                    <filter type='and'>
                                                      <condition attribute='teamtemplatename' operator='eq' value='{0}' />
                                                      <condition attribute='objecttypecode' operator='eq' value='{1}' />
                                                    </filter>
                                                  </entity>
                                                </fetch>", SecurityElement.Escape(templateName), objectTypeCode);
            EntityCollection ec = service.RetrieveMultiple(new FetchExpression(query));
            if(ec.Entities.Count > 0)
            {
                return ec.Entities.ElementAt(0);
            }
            return null;
        }        
    }
}
