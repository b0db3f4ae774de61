namespace SnipSnip.Forms {
    public partial class ToolDialogTrim {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.labelTop = new System.Windows.Forms.Label();
            this.labelLeft = new System.Windows.Forms.Label();
            this.NumericBoxTop = new System.Windows.Forms.NumericUpDown();
            this.NumericBoxLeft = new System.Windows.Forms.NumericUpDown();
            this.NumericBoxRight = new System.Windows.Forms.NumericUpDown();
            this.NumericBoxBottom = new System.Windows.Forms.NumericUpDown();
            this.labelBottom = new System.Windows.Forms.Label();
            this.labelRight = new System.Windows.Forms.Label();
            this.BttOk = new System.Windows.Forms.Button();
            this.BttCancel = new System.Windows.Forms.Button();
            this.labelInfoText = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.NumericBoxTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumericBoxLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumericBoxRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumericBoxBottom)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTop
            // 
            this.labelTop.AutoSize = true;
            this.labelTop.Location = new System.Drawing.Point(12, 29);
            this.labelTop.Name = "labelTop";
            this.labelTop.Size = new System.Drawing.Size(49, 13);
            this.labelTop.TabIndex = 1;
            this.labelTop.Text = "&Top (px):";
            // 
            // labelLeft
            // 
            this.labelLeft.AutoSize = true;
            this.labelLeft.Location = new System.Drawing.Point(12, 55);
            this.labelLeft.Name = "labelLeft";
            this.labelLeft.Size = new System.Drawing.Size(48, 13);
            this.labelLeft.TabIndex = 3;
            this.labelLeft.Text = "&Left (px):";
            // 
            // NumericBoxTop
            // 
            this.NumericBoxTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NumericBoxTop.Location = new System.Drawing.Point(113, 27);
            this.NumericBoxTop.Name = "NumericBoxTop";
            this.NumericBoxTop.Size = new System.Drawing.Size(55, 20);
            this.NumericBoxTop.TabIndex = 2;
            this.NumericBoxTop.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.NumericBoxTop.ValueChanged += new System.EventHandler(this.NumericBoxTop_ValueChanged);
            this.NumericBoxTop.Enter += new System.EventHandler(this.NumericBoxTop_Enter);
            // 
            // NumericBoxLeft
            // 
            this.NumericBoxLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NumericBoxLeft.Location = new System.Drawing.Point(113, 53);
            this.NumericBoxLeft.Name = "NumericBoxLeft";
            this.NumericBoxLeft.Size = new System.Drawing.Size(55, 20);
            this.NumericBoxLeft.TabIndex = 4;
            this.NumericBoxLeft.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.NumericBoxLeft.ValueChanged += new System.EventHandler(this.NumericBoxLeft_ValueChanged);
            this.NumericBoxLeft.Enter += new System.EventHandler(this.NumericBoxLeft_Enter);
            // 
            // NumericBoxRight
            // 
            this.NumericBoxRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NumericBoxRight.Location = new System.Drawing.Point(113, 79);
            this.NumericBoxRight.Name = "NumericBoxRight";
            this.NumericBoxRight.Size = new System.Drawing.Size(55, 20);
            this.NumericBoxRight.TabIndex = 6;
            this.NumericBoxRight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.NumericBoxRight.ValueChanged += new System.EventHandler(this.NumericBoxRight_ValueChanged);
            this.NumericBoxRight.Enter += new System.EventHandler(this.NumericBoxRight_Enter);
            // 
            // NumericBoxBottom
            // 
            this.NumericBoxBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NumericBoxBottom.Location = new System.Drawing.Point(113, 105);
            this.NumericBoxBottom.Name = "NumericBoxBottom";
            this.NumericBoxBottom.Size = new System.Drawing.Size(55, 20);
            this.NumericBoxBottom.TabIndex = 8;
            this.NumericBoxBottom.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.NumericBoxBottom.ValueChanged += new System.EventHandler(this.NumericBoxBottom_ValueChanged);
            this.NumericBoxBottom.Enter += new System.EventHandler(this.NumericBoxBottom_Enter);
            // 
            // labelBottom
            // 
            this.labelBottom.AutoSize = true;
            this.labelBottom.Location = new System.Drawing.Point(12, 107);
            this.labelBottom.Name = "labelBottom";
            this.labelBottom.Size = new System.Drawing.Size(63, 13);
            this.labelBottom.TabIndex = 7;
            this.labelBottom.Text = "&Bottom (px):";
            // 
            // labelRight
            // 
            this.labelRight.AutoSize = true;
            this.labelRight.Location = new System.Drawing.Point(12, 81);
            this.labelRight.Name = "labelRight";
            this.labelRight.Size = new System.Drawing.Size(55, 13);
            this.labelRight.TabIndex = 5;
            this.labelRight.Text = "&Right (px):";
            // 
            // BttOk
            // 
            this.BttOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BttOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.BttOk.Location = new System.Drawing.Point(12, 131);
            this.BttOk.Name = "BttOk";
            this.BttOk.Size = new System.Drawing.Size(75, 23);
            this.BttOk.TabIndex = 10;
            this.BttOk.Text = "OK";
            this.BttOk.UseVisualStyleBackColor = true;
            this.BttOk.Click += new System.EventHandler(this.BttOk_Click);
            // 
            // BttCancel
            // 
            this.BttCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BttCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BttCancel.Location = new System.Drawing.Point(93, 131);
            this.BttCancel.Name = "BttCancel";
            this.BttCancel.Size = new System.Drawing.Size(75, 23);
            this.BttCancel.TabIndex = 11;
            this.BttCancel.Text = "Cancel";
            this.BttCancel.UseVisualStyleBackColor = true;
            // 
            // labelInfoText
            // 
            this.labelInfoText.AutoSize = true;
            this.labelInfoText.Location = new System.Drawing.Point(12, 9);
            this.labelInfoText.Name = "labelInfoText";
            this.labelInfoText.Size = new System.Drawing.Size(111, 13);
            this.labelInfoText.TabIndex = 0;
            this.labelInfoText.Text = "Shrink the capture by:";
            // 
            // ToolDialogTrim
            // 
            this.AcceptButton = this.BttOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BttCancel;
            this.ClientSize = new System.Drawing.Size(180, 166);
            this.Controls.Add(this.labelInfoText);
            this.Controls.Add(this.BttCancel);
            this.Controls.Add(this.BttOk);
            this.Controls.Add(this.labelRight);
            this.Controls.Add(this.labelBottom);
            this.Controls.Add(this.NumericBoxBottom);
            this.Controls.Add(this.NumericBoxRight);
            this.Controls.Add(this.NumericBoxLeft);
            this.Controls.Add(this.NumericBoxTop);
            this.Controls.Add(this.labelLeft);
            this.Controls.Add(this.labelTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ToolDialogTrim";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Trim capture";
            ((System.ComponentModel.ISupportInitialize)(this.NumericBoxTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumericBoxLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumericBoxRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumericBoxBottom)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelTop;
        private System.Windows.Forms.Label labelLeft;
        private System.Windows.Forms.NumericUpDown NumericBoxTop;
        private System.Windows.Forms.NumericUpDown NumericBoxLeft;
        private System.Windows.Forms.NumericUpDown NumericBoxRight;
        private System.Windows.Forms.NumericUpDown NumericBoxBottom;
        private System.Windows.Forms.Label labelBottom;
        private System.Windows.Forms.Label labelRight;
        private System.Windows.Forms.Button BttOk;
        private System.Windows.Forms.Button BttCancel;
        private System.Windows.Forms.Label labelInfoText;
    }
}
