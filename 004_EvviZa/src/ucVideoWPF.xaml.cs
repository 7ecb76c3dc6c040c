/*
 * WPF counterpart that shows the embedded ucPhotoWPF1's play button and holds a Video reference.
 * The second constructor also sets Name and Tag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DataBase;

namespace EvviZa
{
    /// <summary>
    /// Interaction logic for ucVideoWPF.xaml
    /// </summary>
    public partial class ucVideoWPF : UserControl
    {
        public Video video;

        public ucVideoWPF()
        {
            InitializeComponent();

            // ucPhotoWPF1 exists only after InitializeComponent has loaded the XAML, so the
            // visibility is set afterwards.
            ucPhotoWPF1.btnPlay.Visibility = Visibility.Visible;
        }

        public ucVideoWPF(string strName, object myTag)
        {
            InitializeComponent();

            ucPhotoWPF1.btnPlay.Visibility = Visibility.Visible;

            this.Name = strName;
            this.Tag = myTag;
        }
    }
}
