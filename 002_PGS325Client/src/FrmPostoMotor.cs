using System.Drawing;
using System.Windows.Forms;

namespace PGS325Client
{
    /// <summary>
    /// The PostoMotor simulator's window, opened by its toolbar button. It holds nothing yet.
    /// </summary>
    public class FrmPostoMotor : Form
    {
        public FrmPostoMotor()
        {
            Text = "PostoMotor Simulator";
            ClientSize = new Size(640, 480);
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
