using System.Drawing;
using System.Windows.Forms;
using Vintasoft.Imaging.Annotation;
using Vintasoft.Imaging.Annotation.UI;

namespace Template
{
    public partial class ucViewerLayout : UserControl
    {
        /// <summary>
        /// Seleciona a célula clicada (a view, ou a anotação cuja view é procurada): as demais voltam ao
        /// contorno branco e a clicada fica com o contorno amarelo, que é o que as ações do menu da célula e a
        /// tecla Delete procuram.
        /// </summary>
        private void AnnotationView_Click(object sender, MouseEventArgs e)
        {
            AnnotationView view = sender as AnnotationView;
            if (view == null && sender is AnnotationData)
            {
                int idx = _Viewer.AnnotationDataCollection.IndexOf(sender as AnnotationData);
                if (idx >= 0)
                    view = _Viewer.AnnotationViewCollection[idx];
            }
            if (view == null)
                return;

            UnSelectAllAnnotations();
            view.Outline.Color = Color.Yellow;
            _Viewer.AnnotationVisualTool.SelectedAnnotations.Clear();
            _Viewer.AnnotationVisualTool.SelectedAnnotations.Add(view);
            _Viewer.FocusedAnnotationView = view;
            _Viewer.Invalidate();
        }
    }
}
