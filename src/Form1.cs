using System;
using System.IO;
using System.Windows.Forms;

namespace FileImageConverter
{
    /// <summary>
    /// The main window: opens an image into DData, lists its N88-BASIC files and writes one out.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// The open image, indexed [head, track, sector-1].
        /// </summary>
        public static Sector[,,] DData;
        public static int heads;

        private FAT fat;

        public Form1()
        {
            InitializeComponent();
            layoutBox.SelectedIndex = 0;
        }

        private void openButton_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            if (!DiskImage.Open(File.ReadAllBytes(openFileDialog1.FileName)))
            {
                MessageBox.Show("This file is not an NFD r0, NFD r1 or FDD image.", Text);
                return;
            }
            Text = "FileImageConverter - " + Path.GetFileName(openFileDialog1.FileName);
            ListFiles(sender, e);
        }

        /// <summary>
        /// Layout choices stand in the order FAT.N882HD to FAT.N881D; 2HD has 22 directory
        /// sectors, the others 12.
        /// </summary>
        private void ListFiles(object sender, EventArgs e)
        {
            if (DData == null)
            {
                return;
            }
            int layout = layoutBox.SelectedIndex + 1;
            fat = new FAT((layout == FAT.N882HD) ? 22 : 12, layout, deletedBox.Checked);
            fileList.Items.Clear();
            for (int i = 0; i < fat.entries; i++)
            {
                fileList.Items.Add(new ListViewItem(new string[] { fat.fname[i], fat.scluster[i].ToString(), fat.fsize[i].ToString() }));
            }
        }

        private void extractButton_Click(object sender, EventArgs e)
        {
            if (fileList.SelectedIndices.Count == 0)
            {
                return;
            }
            int i = fileList.SelectedIndices[0];
            saveFileDialog1.FileName = fat.fname[i].Substring(0, 6).Trim() + "." + fat.fname[i].Substring(7).Trim();
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                File.WriteAllBytes(saveFileDialog1.FileName, DiskImage.ReadFile(fat, i));
            }
        }
    }
}
