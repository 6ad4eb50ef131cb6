using System.Drawing;
using System.Windows.Forms;

namespace PGS325Client
{
    /// <summary>
    /// Shows text in a read-only box for the user to select and copy.
    /// </summary>
    public class FrmCopy : Form
    {
        private readonly TextBox txbText = new TextBox();

        public FrmCopy()
        {
            Text = "Copy";
            ClientSize = new Size(640, 480);
            StartPosition = FormStartPosition.CenterScreen;

            txbText.Dock = DockStyle.Fill;
            txbText.Multiline = true;
            txbText.ReadOnly = true;
            txbText.ScrollBars = ScrollBars.Both;
            txbText.WordWrap = false;
            txbText.Font = new Font(FontFamily.GenericMonospace, 10F);
            Controls.Add(txbText);
        }

        public void SetText(string text)
        {
            txbText.Text = text;
            txbText.SelectAll();
        }
    }
}
