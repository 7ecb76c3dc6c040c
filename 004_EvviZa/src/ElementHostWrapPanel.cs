/*
 * Hosts a WPF list user control inside a Windows Forms element host so photo and video items can
 * be shown as tiles in a wrapping grid. The constructor builds the child control and makes it fill
 * its parent. It allows single selection and hooks selection changes, which flag the chosen photo
 * item, or the photo control inside a video item, as selected. AddControl appends items, and on
 * the first item it also installs a horizontal wrap panel sized from that item. LimpaSeleção later
 * clears the multi-selected flag on every item that is not currently selected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Drawing;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Media;
using System.Drawing.Drawing2D;
using System.Windows.Controls.Primitives;
using System.Drawing.Imaging;

using Vintasoft.Imaging.Codecs.Decoders;
using Vintasoft.Imaging;


using NorbeNex;
using SplashScreen;

using MultiLang;

namespace EvviZa {
    public class ElementHostWrapPanel : System.Windows.Forms.Integration.ElementHost {

        public ucListBoxWrapPanel ucListBox;
        public System.Windows.Controls.ListBox myListBox {
            get { return ucListBox.myListBox; }
            set { ucListBox.myListBox = value; }
        }

        public ElementHostWrapPanel() {
            this.BackColor = System.Drawing.Color.FromArgb(43, 70, 126);
            ucListBox = new ucListBoxWrapPanel();
            // Rebuilds the font from its own family and size with Regular style, so any bold or
            // italic style it had is dropped.
            this.Font = new System.Drawing.Font(this.Font.FontFamily, this.Font.Size, System.Drawing.FontStyle.Regular);
            ucListBox.Name = "ucListBox";
            ucListBox.InitializeComponent();
            this.Child = ucListBox;
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            myListBox.SelectionMode = System.Windows.Controls.SelectionMode.Single;
            myListBox.SelectionChanged += new SelectionChangedEventHandler(myListBox_SelectionChanged);
        }

        /// <summary>
        /// Only the first added item is examined, because Single selection mode adds at most one
        /// item per change. Items that lose selection are not unflagged here.
        /// </summary>
        void myListBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (e.AddedItems.Count > 0) {
                if (e.AddedItems[0] is ucPhotoWPF) {
                    (e.AddedItems[0] as ucPhotoWPF).isSelected = true;
                }
                if (e.AddedItems[0] is ucVideoWPF) {
                    (e.AddedItems[0] as ucVideoWPF).ucPhotoWPF1.isSelected = true;
                }
            }
        }

        /// <summary>
        /// Items still flagged as selected keep their multi-selected flag. For example, with A
        /// selected and B and C multi-selected, B and C lose the flag while A keeps it.
        /// </summary>
        public void LimpaSeleção() {
            foreach (object ob in myListBox.Items) {
                if (ob is ucPhotoWPF) {
                    if (!(ob as ucPhotoWPF).isSelected) {
                        (ob as ucPhotoWPF).isMultiSelected = false;
                    }
                } else {
                    // Any item that is not a ucPhotoWPF is handled as a ucVideoWPF, through the
                    // photo control it holds.
                    if (!(ob as ucVideoWPF).ucPhotoWPF1.isSelected) {
                        (ob as ucVideoWPF).ucPhotoWPF1.isMultiSelected = false;
                    }
                }
            }
        }

        public void AddControl(object sender) {
            this.myListBox.Items.Add(sender);

            // The items panel is built only when the first item is added. Every cell then takes
            // its size from that item's photo control (a ucPhotoWPF, or the one a ucVideoWPF holds).
            if (myListBox.Items.Count == 1) {
                ucPhotoWPF firstPhoto = sender as ucPhotoWPF ?? (sender as ucVideoWPF).ucPhotoWPF1;

                WrapPanel wp = new WrapPanel();
                wp.ItemHeight = firstPhoto.Height + 2;

                FrameworkElementFactory fw = new FrameworkElementFactory(typeof(WrapPanel));
                fw.SetValue(WrapPanel.OrientationProperty, Orientation.Horizontal);
                // Each cell is the first item's photo size plus 4. For example, a 120×90 photo
                // gives 124×94 cells, and every later item gets that same cell whatever its own
                // size.
                fw.SetValue(WrapPanel.ItemHeightProperty, firstPhoto.Height + 4);
                fw.SetValue(WrapPanel.ItemWidthProperty, firstPhoto.Width + 4);
                fw.SetValue(WrapPanel.IsItemsHostProperty, true);
                // Binding MaxWidth to the Width of the element named "myListBox" caps the row
                // width, so tiles wrap onto new rows rather than stretching one line.
                fw.SetValue(WrapPanel.MaxWidthProperty, new System.Windows.Data.Binding("Width") { ElementName = "myListBox" });
                fw.SetValue(WrapPanel.NameProperty, "lstWrapPanel");

                ItemsPanelTemplate ipt = new ItemsPanelTemplate();
                ipt.VisualTree = fw;
                myListBox.ItemsPanel = ipt;
            }
        }

        public object GetItem(int index) {
            return this.myListBox.Items[index];
        }

        /// <summary>
        /// Expects the button to sit directly in a Border, inside a Grid whose parent is the image
        /// button. A sender that is not a Button returns null, and a broken chain returns null
        /// either through the catch or through a failed cast.
        /// </summary>
        public NorbeNex.ucImageButtonWPF GetImageButtonWPFfromButton(object sender) {
            try {
                if (sender is Button) {
                    Button lb = (sender as Button);
                    Border br = lb.Parent as Border;
                    Grid iconGrid = br.Parent as Grid;
                    NorbeNex.ucImageButtonWPF imgBtn = iconGrid.Parent as NorbeNex.ucImageButtonWPF;
                    return imgBtn;
                }
                return null;
            } catch {
                return null;
            }
        }
    }
}
