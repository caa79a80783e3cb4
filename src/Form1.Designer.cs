namespace FileImageConverter
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.openButton = new System.Windows.Forms.Button();
            this.layoutBox = new System.Windows.Forms.ComboBox();
            this.deletedBox = new System.Windows.Forms.CheckBox();
            this.extractButton = new System.Windows.Forms.Button();
            this.fileList = new System.Windows.Forms.ListView();
            this.nameColumn = new System.Windows.Forms.ColumnHeader();
            this.clusterColumn = new System.Windows.Forms.ColumnHeader();
            this.sizeColumn = new System.Windows.Forms.ColumnHeader();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            //
            // openButton
            //
            this.openButton.Location = new System.Drawing.Point(12, 12);
            this.openButton.Name = "openButton";
            this.openButton.Size = new System.Drawing.Size(80, 23);
            this.openButton.Text = "Open...";
            this.openButton.Click += new System.EventHandler(this.openButton_Click);
            //
            // layoutBox
            //
            this.layoutBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.layoutBox.Items.AddRange(new object[] { "2HD", "2DD", "2D", "1D" });
            this.layoutBox.Location = new System.Drawing.Point(104, 13);
            this.layoutBox.Name = "layoutBox";
            this.layoutBox.Size = new System.Drawing.Size(70, 21);
            this.layoutBox.SelectedIndexChanged += new System.EventHandler(this.ListFiles);
            //
            // deletedBox
            //
            this.deletedBox.Location = new System.Drawing.Point(186, 12);
            this.deletedBox.Name = "deletedBox";
            this.deletedBox.Size = new System.Drawing.Size(110, 23);
            this.deletedBox.Text = "Deleted files";
            this.deletedBox.CheckedChanged += new System.EventHandler(this.ListFiles);
            //
            // extractButton
            //
            this.extractButton.Location = new System.Drawing.Point(392, 12);
            this.extractButton.Name = "extractButton";
            this.extractButton.Size = new System.Drawing.Size(80, 23);
            this.extractButton.Text = "Extract...";
            this.extractButton.Click += new System.EventHandler(this.extractButton_Click);
            //
            // fileList
            //
            this.fileList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.nameColumn, this.clusterColumn, this.sizeColumn });
            this.fileList.FullRowSelect = true;
            this.fileList.HideSelection = false;
            this.fileList.Location = new System.Drawing.Point(12, 44);
            this.fileList.MultiSelect = false;
            this.fileList.Name = "fileList";
            this.fileList.Size = new System.Drawing.Size(460, 306);
            this.fileList.View = System.Windows.Forms.View.Details;
            this.nameColumn.Text = "Name";
            this.nameColumn.Width = 160;
            this.clusterColumn.Text = "Start cluster";
            this.clusterColumn.Width = 120;
            this.sizeColumn.Text = "Size";
            this.sizeColumn.Width = 120;
            //
            // Form1
            //
            this.ClientSize = new System.Drawing.Size(484, 362);
            this.Controls.Add(this.openButton);
            this.Controls.Add(this.layoutBox);
            this.Controls.Add(this.deletedBox);
            this.Controls.Add(this.extractButton);
            this.Controls.Add(this.fileList);
            this.Name = "Form1";
            this.Text = "FileImageConverter";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button openButton;
        private System.Windows.Forms.ComboBox layoutBox;
        private System.Windows.Forms.CheckBox deletedBox;
        private System.Windows.Forms.Button extractButton;
        private System.Windows.Forms.ListView fileList;
        private System.Windows.Forms.ColumnHeader nameColumn;
        private System.Windows.Forms.ColumnHeader clusterColumn;
        private System.Windows.Forms.ColumnHeader sizeColumn;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
    }
}
