using System.IO;
using Vintasoft.Imaging;
using Vintasoft.Imaging.Annotation;

namespace ImageProcess
{
    /// <summary>
    /// One undo step: an image together with a stream of its serialized annotations.
    /// </summary>
    public class UndoRedo
    {

        /// <summary>
        /// source
        /// </summary>
        public VintasoftImage Imagem { get; set; }
        /// <summary>
        /// used to manage the collection of the annotations in anAnnotationView
        /// </summary>
        public AnnotationDataCollection DataCollection { get; set; }
        /// <summary>
        /// output stream containing serialized annotation data
        /// </summary>
        private MemoryStream _mStrAnnotation;
        public MemoryStream mStrAnnotation
        {
            get
            {
                // Rewinds on every read, so each reader starts at the beginning. A reader still
                // partway through is reset as well. The read throws if no stream was set, for
                // example after the parameterless constructor.
                _mStrAnnotation.Position = 0;
                return _mStrAnnotation;
            }
            set { _mStrAnnotation = value; }
        }

        public UndoRedo()
        {
        }

        public UndoRedo(VintasoftImage imagem, MemoryStream mStrAnnotation)
        {
            this.Imagem = imagem;
            this.mStrAnnotation = mStrAnnotation;
        }

    }
}
