/*
 * Edits one DisplayBox through form fields and previews it as an image. SetData copies a box into
 * the fields and renders it with Reporter.RenderBox. GetData builds a new box back from the
 * fields, filling in defaults for blank values. ClearData empties the fields and restores the
 * designer's placeholder picture. Every field edit calls Throttling.Fire under the key "box" with
 * 1000, and the text changes made by SetData or ClearData raise those same calls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PGS325CL;

namespace PGS325Client.ReportStudo
{
    public partial class CtrlDisplayBox : UserControl
    {
        public Action DataChanged;

        /// <summary>
        /// Kept so ClearData can reload the placeholder image the designer stored under
        /// pbScreen.BackgroundImage.
        /// </summary>
        private System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CtrlDisplayBox));

        public CtrlDisplayBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Nothing is previewed while the screen field is empty, since GetData then returns null.
        /// </summary>
        private void btnView_Click(object sender, EventArgs e)
        {
            var box = GetData();
            if (box == null) return;
            var img = Reporter.RenderBox(7173, box, 1);
            // The old image is disposed only after the new one is assigned, so the PictureBox
            // never holds a disposed image.
            Image shown = pbScreen.BackgroundImage;
            pbScreen.BackgroundImage = img;
            shown?.Dispose();
        }

        /// <summary>
        /// Null input leaves the form untouched. purposeFont is read without a null check, so a box
        /// given here must carry one. A null font name shows as Arial and a null size as 0.20.
        /// </summary>
        public void SetData(DisplayBox box)
        {
            if (box == null) return;

            this.txbScreenCode.Text = box.displayCode ?? "";
            this.txbBoxId.Text = box.boxCode ?? "";
            this.cbPurpose.Text = box.purpose ?? "";
            this.cbDirection.Text = box.direction ?? "";
            txbFontName.Text = box.purposeFont.name ??"Arial";
            txbFontSize.Text = box.purposeFont.size ??"0.20";
            this.txbWidth.Text = box.width.ToString();
            this.txbHeight.Text = box.height.ToString();

            var img = Reporter.RenderBox(7173, box, 1);
            Image shown = pbScreen.BackgroundImage;
            pbScreen.BackgroundImage = img;
            shown?.Dispose();
        }
        public void ClearData()
        {
            txbScreenCode.Text = "";
            txbBoxId.Text = "";
            this.cbPurpose.Text = "";
            this.cbDirection.Text = "";
            txbWidth.Text = "";
            txbHeight.Text = "";
            txbFontName.Text = "";
            txbFontSize.Text = "";
            Image shown = pbScreen.BackgroundImage;
            pbScreen.BackgroundImage = (Image)resources.GetObject("pbScreen.BackgroundImage");
            shown?.Dispose();
        }

        /// <summary>
        /// An empty ID field gets a value from Common.identifier() instead, so repeated calls on a
        /// new box can give different boxCodes.
        /// </summary>
        public DisplayBox GetData()
        {
            if (string.IsNullOrEmpty(txbScreenCode.Text)) return null;
            var data = new DisplayBox() 
            {
                displayCode = txbScreenCode.Text, 
                boxCode = string.IsNullOrEmpty(txbBoxId.Text) ? Common.identifier() : txbBoxId.Text,
                purpose = cbPurpose.Text, 
                direction = cbDirection.Text,
                purposeFont = new BoxFont(txbFontName.Text, txbFontSize.Text, "bold"),
            };
            // TryParse leaves 0 on failure, so blank, non-numeric and zero input all fall back:
            // width "abc" becomes 128 and height "" becomes 32. Negative numbers pass through
            // unchanged.
            int width; Int32.TryParse(txbWidth.Text, out width);
            data.width = width == 0 ?128 : width;
            int height; Int32.TryParse(txbHeight.Text, out height);
            data.height = height == 0 ? 32 : height;
            return data;
        }

        /// <summary>
        /// Each field's change handler makes this same call, with a null second argument.
        /// </summary>
        private void txbScreenCode_TextChanged(object sender, EventArgs e)
        {
            Throttling.Fire("box", null, 1000);
        }

        private void cbPurpose_TextChanged(object sender, EventArgs e)
        {
            Throttling.Fire("box", null, 1000);
        }

        private void cbDirection_TextChanged(object sender, EventArgs e)
        {
            Throttling.Fire("box", null, 1000);
        }

        private void txbWidth_TextChanged(object sender, EventArgs e)
        {
            Throttling.Fire("box", null, 1000);
        }

        private void txbHeight_TextChanged(object sender, EventArgs e)
        {
            Throttling.Fire("box", null, 1000);
        }

        private void txbFontName_TextChanged(object sender, EventArgs e)
        {
            Throttling.Fire("box", null, 1000);
        }

        private void txbFontSize_TextChanged(object sender, EventArgs e)
        {
            Throttling.Fire("box", null, 1000);
        }
    }
}
