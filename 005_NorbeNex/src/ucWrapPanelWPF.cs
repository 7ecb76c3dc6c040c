/*
 * Hosts a WPF WrapPanel inside a ScrollViewer and appends elements passed in as event senders,
 * scrolling so each new element shows.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace NorbeNex {
    [ToolboxItem(false)]
    public partial class ucWrapPanelWPF : UserControl {
        public System.Windows.Controls.ScrollViewer ScrollViewer {
            get { return this.scrollViewer1; }
            set { this.scrollViewer1 = value; }
        }

        public System.Windows.Controls.WrapPanel wrapPanel {
            get { return this.wrapPanel1; }
        }

        public ucWrapPanelWPF() {
            InitializeComponent();
        }

        /// <summary>
        /// The event-handler signature lets this method be subscribed directly to an event whose
        /// sender is the element to add.
        /// </summary>
        public void AddControl(object sender, EventArgs e) {
            this.wrapPanel1.Children.Add(sender as UIElement);
            // New children go at the panel's end, so scrolling to the end brings the new element
            // into view.
            this.scrollViewer1.ScrollToEnd();
        }
    }
}
