/*
 * A ucPhoto variant that shows the play button and holds a Video reference. The named constructor
 * also sets the name, size mode and tag, and fits the control around the picture box.
 */
using System.Windows.Forms;
using DataBase;

namespace EvviZa
{
    public partial class ucVideo : ucPhoto
    {
        public Video video;

        public ucVideo()
        {
            InitializeComponent();
            btnPlay.Visible = true;
        }

        public ucVideo(string strName, PictureBoxSizeMode mySizeMode, object myTag)
        {
            InitializeComponent();
            btnPlay.Visible = true;
            this.Name = strName;
            this.pcbImagem.SizeMode = mySizeMode;
            this.Tag = myTag;
            // Adds 4 pixels to each dimension around the picture box, which is placed at (1,1)
            // below.
            this.Width = pcbImagem.Width + 4;
            this.Height = pcbImagem.Height + 4;

            this.pcbImagem.Top = 1;
            this.pcbImagem.Left = 1;
        }
    }
}
