/*
 * Plain data holder that describes one entity by display name, logical name and numeric type code,
 * along with the team templates gathered for it. It has no logic, so callers set and read every
 * value.
 */
using System;
using System.Collections.Generic;

namespace AccessTemplateMigrator.DataClasses
{
    class CrmEntity
    {
        private string _DisplayName;
        internal string DisplayName
        {
            get { return _DisplayName; }
            set { _DisplayName = value; }
        }

        private string _LogicalName;
        internal string LogicalName
        {
            get { return _LogicalName; }
            set { _LogicalName = value; }
        }

        private Int32 _ObjectTypeCode;
        internal Int32 ObjectTypeCode
        {
            get { return _ObjectTypeCode; }
            set { _ObjectTypeCode = value; }
        }

        /// <summary>
        /// This field has no initializer, so Templates is null until a caller assigns a list.
        /// </summary>
        private IList<TeamTemplate> _Templates;
        internal IList<TeamTemplate> Templates
        {
            get { return _Templates; }
            set { _Templates = value; }
        }
    }
}
