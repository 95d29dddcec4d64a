// Stand-in for the connection library McTools.Xrm.Connection, which no registry serves here: only the
// members that the program calls, connecting to the organizations of the CRM server's stand-in
// (Organization.cs) instead of a real CRM server.
using Microsoft.Xrm.Sdk;
using System;
using System.IO;

namespace McTools.Xrm.Connection
{
    /// <summary>An organization that can be connected to: one data file of the CRM server's stand-in.</summary>
    public class ConnectionDetail
    {
        public string ConnectionName { get; set; }
        public string FilePath { get; set; }
    }

    public class StepChangedEventArgs : EventArgs
    {
        public string CurrentStep { get; set; }
    }

    public class ConnectionFailedEventArgs : EventArgs
    {
        public string FailureReason { get; set; }
    }

    public class ConnectionSucceedEventArgs : EventArgs
    {
        public IOrganizationService OrganizationService { get; set; }
        public ConnectionDetail ConnectionDetail { get; set; }
    }

    public class ConnectionManager
    {
        public event EventHandler<StepChangedEventArgs> StepChanged;
        public event EventHandler<ConnectionFailedEventArgs> ConnectionFailed;
        public event EventHandler<ConnectionSucceedEventArgs> ConnectionSucceed;

        /// <summary>The organizations that can be reached: the data files in the folder "organizations" next to the program.</summary>
        public static ConnectionDetail[] GetConnections()
        {
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "organizations");
            var files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.xml") : new string[0];
            Array.Sort(files, StringComparer.Ordinal);
            return Array.ConvertAll(files, f => new ConnectionDetail { ConnectionName = Path.GetFileNameWithoutExtension(f), FilePath = f });
        }

        public void ConnectToServer(ConnectionDetail detail)
        {
            StepChanged?.Invoke(this, new StepChangedEventArgs { CurrentStep = "Connecting to " + detail.ConnectionName + "..." });
            IOrganizationService service;
            try
            {
                service = CrmStandIn.Organization.Open(detail.FilePath);
            }
            catch (Exception ex)
            {
                ConnectionFailed?.Invoke(this, new ConnectionFailedEventArgs { FailureReason = ex.Message });
                return;
            }
            ConnectionSucceed?.Invoke(this, new ConnectionSucceedEventArgs { OrganizationService = service, ConnectionDetail = detail });
        }
    }
}
