using System.Drawing;
using System.Windows.Forms;

namespace PGS325Client
{
    /// <summary>
    /// The licence tab's content: the agent's licence statement and its request code, read-only.
    /// </summary>
    public class CtrlLicense : UserControl
    {
        private readonly TextBox txbStatement = new TextBox();
        private readonly TextBox txbRequest = new TextBox();

        public CtrlLicense()
        {
            TableLayoutPanel layout = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 4 };
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 70F));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 30F));

            foreach (TextBox txb in new[] { txbStatement, txbRequest })
            {
                txb.Dock = DockStyle.Fill;
                txb.Multiline = true;
                txb.ReadOnly = true;
                txb.ScrollBars = ScrollBars.Vertical;
                txb.Font = new Font(FontFamily.GenericMonospace, 10F);
            }

            layout.Controls.Add(new Label() { Text = "License", AutoSize = true }, 0, 0);
            layout.Controls.Add(txbStatement, 0, 1);
            layout.Controls.Add(new Label() { Text = "Request code", AutoSize = true }, 0, 2);
            layout.Controls.Add(txbRequest, 0, 3);
            Controls.Add(layout);
        }

        public void SetLicense(string statement, string request)
        {
            txbStatement.Text = statement ?? "";
            txbRequest.Text = request ?? "";
        }
    }
}
