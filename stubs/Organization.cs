// Stand-in for a CRM server's organization, which can't be had here: it answers the requests that the
// program sends, from one organization data file (stubs/organizations/), kept in memory for the run.
using Microsoft.Crm.Sdk.Messages;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk.Metadata;
using Microsoft.Xrm.Sdk.Metadata.Query;
using Microsoft.Xrm.Sdk.Query;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;

namespace CrmStandIn
{
    public class Organization : IOrganizationService
    {
        // One instance per data file, shared by every connection to it for the program's run.
        static readonly Dictionary<string, Organization> Opened = new Dictionary<string, Organization>();

        readonly List<EntityMetadata> _entities = new List<EntityMetadata>();
        readonly List<Entity> _records = new List<Entity>();

        public static Organization Open(string filePath)
        {
            lock (Opened)
            {
                var key = Path.GetFullPath(filePath);
                Organization organization;
                if (!Opened.TryGetValue(key, out organization))
                {
                    organization = new Organization(XDocument.Load(key).Root);
                    Opened.Add(key, organization);
                }
                return organization;
            }
        }

        Organization(XElement root)
        {
            foreach (var e in root.Elements("entity"))
            {
                var metadata = new EntityMetadata
                {
                    LogicalName = (string)e.Attribute("logicalname"),
                    DisplayName = new Label((string)e.Attribute("displayname"), 1033),
                    OwnershipType = (OwnershipTypes)Enum.Parse(typeof(OwnershipTypes), (string)e.Attribute("ownershiptype")),
                    AutoCreateAccessTeams = (bool)e.Attribute("autocreateaccessteams")
                };
                SetObjectTypeCode(metadata, (int)e.Attribute("objecttypecode"));
                _entities.Add(metadata);
            }
            foreach (var t in root.Elements("teamtemplate"))
            {
                var record = new Entity("teamtemplate", (Guid)t.Attribute("id"));
                record["teamtemplatename"] = (string)t.Attribute("teamtemplatename");
                record["objecttypecode"] = (int)t.Attribute("objecttypecode");
                record["defaultaccessrightsmask"] = (int)t.Attribute("defaultaccessrightsmask");
                record["description"] = (string)t.Attribute("description");
                _records.Add(record);
            }
        }

        // The SDK keeps this setter internal.
        static void SetObjectTypeCode(EntityMetadata metadata, int? objectTypeCode)
        {
            typeof(EntityMetadata).GetProperty("ObjectTypeCode").SetValue(metadata, objectTypeCode);
        }

        static Entity Copy(Entity entity)
        {
            var copy = new Entity(entity.LogicalName, entity.Id);
            foreach (var attribute in entity.Attributes)
                copy[attribute.Key] = attribute.Value;
            return copy;
        }

        static FaultException<OrganizationServiceFault> Fault(string message)
        {
            return new FaultException<OrganizationServiceFault>(new OrganizationServiceFault { Message = message }, new FaultReason(message));
        }

        static T Respond<T>(T response, string key, object value) where T : OrganizationResponse
        {
            response.Results[key] = value;
            return response;
        }

        EntityMetadata Find(string logicalName)
        {
            return _entities.FirstOrDefault(e => e.LogicalName == logicalName)
                ?? throw Fault("Could not find an entity with the name " + logicalName + ".");
        }

        static bool Matches(EntityMetadata metadata, MetadataFilterExpression filter)
        {
            if (filter == null)
                return true;
            var results = filter.Conditions.Select(c => Matches(metadata, c)).Concat(filter.Filters.Select(f => Matches(metadata, f)));
            // A filter with no conditions does not restrict.
            if (!results.Any())
                return true;
            return filter.FilterOperator == LogicalOperator.And ? results.All(r => r) : results.Any(r => r);
        }

        static bool Matches(EntityMetadata metadata, MetadataConditionExpression condition)
        {
            // Only Equals conditions are read; a real server also takes operators such as
            // NotEquals and In.
            if (condition.ConditionOperator != MetadataConditionOperator.Equals)
                throw new NotSupportedException("Metadata condition " + condition.ConditionOperator);
            return Equals(typeof(EntityMetadata).GetProperty(condition.PropertyName).GetValue(metadata), condition.Value);
        }

        /// <summary>Reads a fetch XML's entity name and the eq conditions of its filter.</summary>
        public EntityCollection RetrieveMultiple(QueryBase query)
        {
            // Only FetchExpression queries are answered; a real server also answers
            // QueryExpression and QueryByAttribute.
            var fetch = query as FetchExpression ?? throw new NotSupportedException(query.GetType().Name);
            var entity = XElement.Parse(fetch.Query).Element("entity");
            var name = (string)entity.Attribute("name");
            var conditions = entity.Descendants("condition").ToList();
            // Or-filters and operators other than eq throw here, though a real server evaluates
            // them.
            if (conditions.Any(c => (string)c.Attribute("operator") != "eq") || entity.Descendants("filter").Any(f => (string)f.Attribute("type") == "or"))
                throw new NotSupportedException("Only and-filters of eq conditions are read.");
            lock (_records)
            {
                var result = new EntityCollection { EntityName = name };
                foreach (var record in _records.Where(r => r.LogicalName == name && conditions.All(c => string.Equals(
                    Convert.ToString(r.GetAttributeValue<object>((string)c.Attribute("attribute")), CultureInfo.InvariantCulture),
                    (string)c.Attribute("value"), StringComparison.OrdinalIgnoreCase))))
                    result.Entities.Add(Copy(record));
                return result;
            }
        }

        public OrganizationResponse Execute(OrganizationRequest request)
        {
            lock (_records)
            {
                switch (request)
                {
                    case RetrieveMetadataChangesRequest r:
                        var found = new EntityMetadataCollection();
                        foreach (var e in _entities.Where(e => Matches(e, r.Query.Criteria)))
                        {
                            // The query's Properties are ignored: these three values come back
                            // whatever was asked for.
                            var metadata = new EntityMetadata { LogicalName = e.LogicalName, DisplayName = e.DisplayName };
                            SetObjectTypeCode(metadata, e.ObjectTypeCode);
                            found.Add(metadata);
                        }
                        return Respond(new RetrieveMetadataChangesResponse(), "EntityMetadata", found);

                    case RetrieveEntityRequest r:
                        var stored = Find(r.LogicalName);
                        // Only these three values come back, whatever EntityFilters asks for,
                        // unlike a real server's full entity metadata.
                        var entity = new EntityMetadata { LogicalName = stored.LogicalName, AutoCreateAccessTeams = stored.AutoCreateAccessTeams };
                        SetObjectTypeCode(entity, stored.ObjectTypeCode);
                        return Respond(new RetrieveEntityResponse(), "EntityMetadata", entity);

                    case UpdateEntityRequest r:
                        Find(r.Entity.LogicalName).AutoCreateAccessTeams = r.Entity.AutoCreateAccessTeams;
                        return new UpdateEntityResponse();

                    case PublishXmlRequest r:
                        // Nothing is published here; a change made through UpdateEntityRequest
                        // already applies at once.
                        return new PublishXmlResponse();

                    case CreateRequest r when r.Target.LogicalName == "teamtemplate":
                        var code = r.Target.GetAttributeValue<int>("objecttypecode");
                        var owner = _entities.FirstOrDefault(e => e.ObjectTypeCode == code);
                        if (owner == null || owner.AutoCreateAccessTeams != true)
                            throw Fault("Access teams are not enabled for the entity with object type code " + code + ".");
                        var created = Copy(r.Target);
                        created.Id = Guid.NewGuid();
                        _records.Add(created);
                        return Respond(new CreateResponse(), "id", created.Id);

                    case UpdateRequest r when r.Target.LogicalName == "teamtemplate":
                        var record = _records.FirstOrDefault(e => e.LogicalName == r.Target.LogicalName && e.Id == r.Target.Id)
                            ?? throw Fault("teamtemplate With Id = " + r.Target.Id + " Does Not Exist");
                        foreach (var attribute in r.Target.Attributes)
                            record[attribute.Key] = attribute.Value;
                        return new UpdateResponse();

                    case ExecuteMultipleRequest r:
                        var responses = new ExecuteMultipleResponseItemCollection();
                        for (int i = 0; i < r.Requests.Count; i++)
                        {
                            try
                            {
                                var response = Execute(r.Requests[i]);
                                if (r.Settings.ReturnResponses)
                                    responses.Add(new ExecuteMultipleResponseItem { RequestIndex = i, Response = response });
                            }
                            catch (FaultException<OrganizationServiceFault> ex)
                            {
                                responses.Add(new ExecuteMultipleResponseItem { RequestIndex = i, Fault = ex.Detail });
                                if (!r.Settings.ContinueOnError)
                                    break;
                            }
                        }
                        var multiple = Respond(new ExecuteMultipleResponse(), "Responses", responses);
                        multiple.Results["IsFaulted"] = responses.Any(x => x.Fault != null);
                        return multiple;

                    default:
                        throw new NotSupportedException(request.GetType().Name);
                }
            }
        }

        /// <summary>
        /// These calls throw here, where a real server would create, read, update, delete or relate
        /// records.
        /// </summary>
        public Guid Create(Entity entity) { throw new NotSupportedException(); }
        public Entity Retrieve(string entityName, Guid id, ColumnSet columnSet) { throw new NotSupportedException(); }
        public void Update(Entity entity) { throw new NotSupportedException(); }
        public void Delete(string entityName, Guid id) { throw new NotSupportedException(); }
        public void Associate(string entityName, Guid entityId, Relationship relationship, EntityReferenceCollection relatedEntities) { throw new NotSupportedException(); }
        public void Disassociate(string entityName, Guid entityId, Relationship relationship, EntityReferenceCollection relatedEntities) { throw new NotSupportedException(); }
    }
}
