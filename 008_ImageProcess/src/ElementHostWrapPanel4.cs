/*
 * Hosts a WPF ucWrapPanelWPF inside a Windows Forms control. Its WrapPanel stacks children
 * vertically on a black background, and the host fills its parent. Items are added through the
 * panel's own AddControl and read back by index from WrapPanel.Children.
 */
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using NorbeNex;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Controls;

namespace ImageProcess
{
    [ToolboxItem(false)]
    public class ElementHostWrapPanel4 : ElementHost
    {
        public ucWrapPanelWPF ucWrapPanel;

        
        public System.Windows.Controls.WrapPanel WrapPanel
        {
            get
            {
                return ucWrapPanel.wrapPanel;
            }
        }

        public ElementHostWrapPanel4()
            : base()
        {

            ucWrapPanel = new ucWrapPanelWPF();


            this.Font = new System.Drawing.Font(this.Font.FontFamily, this.Font.Size, System.Drawing.FontStyle.Regular);
           
            ucWrapPanel.Name = "ucWrapPanel";
            
            ucWrapPanel.wrapPanel.Orientation = System.Windows.Controls.Orientation.Vertical;
            // MaxWidth is copied once, while the host still has its initial width, and nothing
            // here updates it when docking later resizes the host.
            ucWrapPanel.wrapPanel.MaxWidth = this.Width;
            ucWrapPanel.Background = System.Windows.Media.Brushes.Black;
          
            
            ucWrapPanel.InitializeComponent();
            this.Child = ucWrapPanel;

            this.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        public void AddControl(object sender)
        {
            ucWrapPanel.AddControl(sender, null);
        }
        public object wrapItem(int index)
        {
            return ucWrapPanel.wrapPanel.Children[index];
        }
        
        
        /// <summary>
        /// Uses the same parent walk as ElementHostWrapPanel: Button, then Border, then Grid, then
        /// the ucImageButtonWPF. Any other shape yields null.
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
