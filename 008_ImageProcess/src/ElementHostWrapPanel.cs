/*
 * Hosts a WPF ucListBoxWrapPanel inside a Windows Forms control, so a form can show its ListBox of
 * ucImageButtonWPF items. The host fills its parent and adds items through AddControl. setSelected
 * clears every item's Selected flag before marking the item that owns the clicked button.
 */
using System;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using NorbeNex;
using EvviZa;
using System.ComponentModel;
using System.Windows.Media;

namespace ImageProcess
{
    [ToolboxItem(false)]
    public class ElementHostWrapPanel : ElementHost
    {
        public ucListBoxWrapPanel ucListBox;
        public System.Windows.Controls.ListBox myListBox
        {
            get
            {
                return ucListBox.myListBox;
            }
            set
            {
                ucListBox.myListBox = value;
            }
        }

        public ElementHostWrapPanel()
            : base()
        {

            ucListBox = new ucListBoxWrapPanel();




            this.Font = new System.Drawing.Font(this.Font.FontFamily, this.Font.Size, System.Drawing.FontStyle.Regular);

            ucListBox.Name = "ucListBox";
            ucListBox.InitializeComponent();
            this.Child = ucListBox;

            this.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        public void AddControl(object sender)
        {
            myListBox.Items.Add(sender);
        }
        public object GetItem(int index)
        {
            return myListBox.Items[index];
        }
        public void setSelected(object sender, bool bState)
        {
            try
            {
                // The loop casts every item to ucImageButtonWPF, so any other item throws. The
                // empty catch then leaves the items before it cleared and no item selected.
                foreach (ucImageButtonWPF item in myListBox.Items)
                {
                    item.Selected = false;
                }
                // If the button's owner is not in the list, IndexOf gives -1, the indexer throws
                // and the catch swallows the exception.
                if (sender is System.Windows.Controls.Button)
                {
                    (myListBox.Items[myListBox.Items.IndexOf(GetImageButtonWPFfromButton(sender))] as ucImageButtonWPF).Selected = bState;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Walks up from the button through its Border and Grid parents to the ucImageButtonWPF. If
        /// any parent is missing or of another type, the chain throws or yields null, and the
        /// method returns null.
        /// </summary>
        public ucImageButtonWPF GetImageButtonWPFfromButton(object sender)
        {
            try
            {
                if (sender is System.Windows.Controls.Button)
                {
                    return (((sender as System.Windows.Controls.Button).Parent as System.Windows.Controls.Border).Parent as System.Windows.Controls.Grid).Parent as ucImageButtonWPF;
                }
                return null;
            }
            catch
            {
                return null;
            }
            
        }



    }

}
