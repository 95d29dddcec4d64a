// Stand-in for the Windows Forms part of the connection library McTools.Xrm.Connection: the status bar
// through which the user picks the organization to connect to.
using System.Windows.Forms;

namespace McTools.Xrm.Connection.WinForms
{
    /// <summary>The connections here need no dialog of their own, so the form and manager are not used.</summary>
    public class FormHelper
    {
        public FormHelper(Form form, ConnectionManager connectionManager)
        {
        }
    }

    public class CrmConnectionStatusBar : StatusStrip
    {
        readonly ToolStripDropDownButton _connections = new ToolStripDropDownButton("Not connected");
        readonly ToolStripStatusLabel _message = new ToolStripStatusLabel();

        public CrmConnectionStatusBar(ConnectionManager connectionManager, FormHelper formHelper)
        {
            foreach (var detail in ConnectionManager.GetConnections())
            {
                var connection = detail;
                _connections.DropDownItems.Add(connection.ConnectionName, null, (s, e) => connectionManager.ConnectToServer(connection));
            }
            connectionManager.ConnectionFailed += (s, e) => SetConnectionStatus(false, null);
            Items.Add(_connections);
            Items.Add(_message);
        }

        public void SetMessage(string message)
        {
            _message.Text = message;
        }

        public void SetConnectionStatus(bool isConnected, ConnectionDetail detail)
        {
            _connections.Text = isConnected ? "Connected to " + detail.ConnectionName : "Not connected";
        }
    }
}
