/*
 * Lets the user pick a computer from a tree filled with the children of WinNT provider domains,
 * and returns the name in strServer after OK.
 */
using System;
using System.DirectoryServices;
using System.Windows.Forms;

namespace Admin
{
    public partial class frmFindNetwork : Form
    {

        public string strServer = "";

        public frmFindNetwork()
        {
            InitializeComponent();
        }

        private void frmFindNetwork_Load(object sender, EventArgs e)
        {
            // Tag counts loads on a reused instance: null or above 2 triggers a scan and resets it
            // to 1, otherwise it increments. So loads 1, 4, 7 rescan, and loads in between keep
            // the old tree.
            if (Tag == null || ((Tag is int) && ((int)Tag > 2)))
            {

                trvComputers.Nodes[0].Nodes.Clear();
                DirectoryEntry NetworkRoot = new DirectoryEntry("WinNT:");

                this.Cursor = Cursors.WaitCursor;

                foreach (DirectoryEntry Domain in NetworkRoot.Children)
                {
                    foreach (DirectoryEntry Computer in Domain.Children)
                    {
                        if (Computer.Name != "Schema")
                            trvComputers.Nodes[0].Nodes.Add("", Computer.Name, 1);
                    }
                }
                trvComputers.ExpandAll();
                Tag = 1;

                this.Cursor = Cursors.Default;
            }
            else
                Tag = (int)Tag + 1;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (trvComputers.SelectedNode != null)
                strServer = trvComputers.SelectedNode.Text;
            Close();
        }

    }
}
