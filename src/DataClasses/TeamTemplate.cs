/*
 * Plain data holder for one team template record: its identifier, name, description, default
 * access mask and the entity it belongs to, by type code and by name. Instances only hold values;
 * nothing here checks or links them.
 */
using System;

namespace AccessTemplateMigrator.DataClasses
{
    class TeamTemplate
    {
        /// <summary>
        /// This is static and fixed, so it names the record type for all instances rather than
        /// holding a value for each record.
        /// </summary>
        internal static string LogicalName
        {
            get { return "teamtemplate"; }
        }

        private Guid _TeamTemplateId;
        internal Guid TeamTemplateId
        {
            get { return _TeamTemplateId; }
            set { _TeamTemplateId = value; }
        }

        private Int32 _DefaultAccessRightsMask;
        internal Int32 DefaultAccessRightsMask
        {
            get { return _DefaultAccessRightsMask; }
            set { _DefaultAccessRightsMask = value; }
        }

        /// <summary>
        /// This is set separately from EntityName, and nothing here keeps the two in agreement.
        /// </summary>
        private Int32 _ObjectTypeCode;
        internal Int32 ObjectTypeCode
        {
            get { return _ObjectTypeCode; }
            set { _ObjectTypeCode = value; }
        }

        private string _TeamTemplateName;
        internal string TeamTemplateName
        {
            get { return _TeamTemplateName; }
            set { _TeamTemplateName = value; }
        }

        private string _TeamTemplateDescription;
        internal string TeamTemplateDescription
        {
            get { return _TeamTemplateDescription; }
            set { _TeamTemplateDescription = value; }
        }

        private string _EntityName;
        internal string EntityName
        {
            get { return _EntityName; }
            set { _EntityName = value; }
        }
    }
}
