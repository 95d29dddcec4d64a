/*
 * Manages two separate CRM connections, a source and a target, each with its own
 * ConnectionManager, FormHelper and status bar on the main form. The constructor wires both
 * managers to the same three handlers, which tell the two apart by comparing the sender against
 * the stored managers. A successful connection stores its organization service under "sService" or
 * "tService", and a failed one removes that entry, so GetService returns whichever service is
 * currently connected, or null. LoadConnector must run after construction and before any
 * connection event, because the handlers write to the status bars it creates.
 */
using Microsoft.Xrm.Sdk;
using McTools.Xrm.Connection;
using McTools.Xrm.Connection.WinForms;
using System.Collections.Generic;

namespace AccessTemplateMigrator.Helper
{
    class CrmConnector
    {
        CrmConnectionStatusBar _crmConnectionStatusBarSource;
        CrmConnectionStatusBar _crmConnectionStatusBarTarget;
        ConnectionManager _sourceConnectionManager;
        ConnectionManager _targetConnectionManager;
        AccessTemplateForm _mainFormInstance;
        FormHelper _formHelperSource;
        FormHelper _formHelperTarget;

        /// <summary>
        /// Holds at most two entries, keyed "sService" for the source and "tService" for the
        /// target; keys are set only by the success handler and removed only by the failure
        /// handler.
        /// </summary>
        Dictionary<string,IOrganizationService> _services;

        internal CrmConnector(AccessTemplateForm mainFormInstance)
        {
            _services = new Dictionary<string, IOrganizationService>();
            _mainFormInstance = mainFormInstance;
            _sourceConnectionManager = new ConnectionManager();
            _formHelperSource = new FormHelper(mainFormInstance, _sourceConnectionManager);

            _targetConnectionManager = new ConnectionManager();
            _formHelperTarget = new FormHelper(mainFormInstance, _targetConnectionManager);

            // Both managers share these handlers, and each handler decides between source and
            // target from the sender, so a third manager would need new branches there.
            _sourceConnectionManager.ConnectionSucceed += _connectionManager_ConnectionSucceed;
            _sourceConnectionManager.ConnectionFailed += _connectionManager_ConnectionFailed;
            _sourceConnectionManager.StepChanged += _connectionManager_StepChanged;

            _targetConnectionManager.ConnectionSucceed += _connectionManager_ConnectionSucceed;
            _targetConnectionManager.ConnectionFailed += _connectionManager_ConnectionFailed;
            _targetConnectionManager.StepChanged += _connectionManager_StepChanged;
        }

        internal void LoadConnector()
        {
            // The status bars are created here, not in the constructor; until this runs both bar
            // fields are null, and any StepChanged, failure or success event would throw on
            // SetMessage.
            _crmConnectionStatusBarSource = new CrmConnectionStatusBar(_sourceConnectionManager, _formHelperSource);
            _mainFormInstance.Controls.Add(_crmConnectionStatusBarSource);
            _crmConnectionStatusBarSource.SetMessage("Source CRM Instance");

            _crmConnectionStatusBarTarget = new CrmConnectionStatusBar(_targetConnectionManager, _formHelperTarget);
            _mainFormInstance.Controls.Add(_crmConnectionStatusBarTarget);
            _crmConnectionStatusBarTarget.SetMessage("Target CRM Instance");
           
        }

        internal void _connectionManager_StepChanged(object sender, StepChangedEventArgs e)
        {
            // A sender that matches neither stored manager is ignored.
            if(sender is ConnectionManager && sender.Equals(_sourceConnectionManager))
            _crmConnectionStatusBarSource.SetMessage(e.CurrentStep);
            else if(sender is ConnectionManager && sender.Equals(_targetConnectionManager))
            _crmConnectionStatusBarTarget.SetMessage(e.CurrentStep);
        }

        internal void _connectionManager_ConnectionFailed(object sender, ConnectionFailedEventArgs e)
        {
            if (sender is ConnectionManager && sender.Equals(_sourceConnectionManager))
            {
                _crmConnectionStatusBarSource.SetMessage("Error: " + e.FailureReason);
                // Removing the stored service makes GetService("sService") return null after a
                // failed reconnect, rather than the service from the earlier connection.
                if (_services.ContainsKey("sService"))
                    _services.Remove("sService");
            }
                
            else if(sender is ConnectionManager && sender.Equals(_targetConnectionManager))
            {
                _crmConnectionStatusBarTarget.SetMessage("Error: " + e.FailureReason);
                if (_services.ContainsKey("tService"))
                    _services.Remove("tService");
            }
        }

        internal void _connectionManager_ConnectionSucceed(object sender, ConnectionSucceedEventArgs e)
        {
            if (sender is ConnectionManager && sender.Equals(_sourceConnectionManager))
            {
                // The new service replaces the old one, so after a reconnect later calls reach the
                // newly chosen organization.
                if (_services.ContainsKey("sService"))
                    _services["sService"] = e.OrganizationService;
                else
                    _services.Add("sService", e.OrganizationService);
                _crmConnectionStatusBarSource.SetConnectionStatus(true, e.ConnectionDetail);
                _crmConnectionStatusBarSource.SetMessage("Source CRM Instance");
                // The form is enabled only when the source connects; a target connection on its
                // own does not call EnableDisableForm.
                _mainFormInstance.EnableDisableForm(true);
            }
            else
            {
                // Any sender other than the source manager reaches this branch and is treated as
                // the target.
                if (_services.ContainsKey("tService"))
                    _services["tService"] = e.OrganizationService;
                else
                    _services.Add("tService", e.OrganizationService);
                _crmConnectionStatusBarTarget.SetConnectionStatus(true, e.ConnectionDetail);
                _crmConnectionStatusBarTarget.SetMessage("Target CRM Instance");
            }
            
        }

        /// <summary>
        /// Returns the service stored under "sService" or "tService", or null when that side has
        /// not connected or its last attempt failed, so callers must check for null.
        /// </summary>
        internal IOrganizationService GetService(string key)
        {
            if (_services.ContainsKey(key))
            {
                return _services[key];
            }
            return null;
        }
    }
}
