using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ScreenBot
{
    /// <summary>
    /// The About tab: the program's name and version.
    /// </summary>
    public class CtrlAbout : UserControl
    {
        public CtrlAbout()
        {
            AssemblyName asm = typeof(CtrlAbout).Assembly.GetName();
            string product = typeof(CtrlAbout).Assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? asm.Name;

            Label lblAbout = new Label()
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(FontFamily.GenericSansSerif, 16F),
                Text = $"{product}\r\nVersion {asm.Version}",
            };
            Controls.Add(lblAbout);
        }
    }
}
