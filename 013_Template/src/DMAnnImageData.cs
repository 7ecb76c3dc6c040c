using Vintasoft.Imaging.Annotation;

namespace MedicalPortable
{
    /// <summary>
    /// Célula do layout: anotação de imagem embutida que guarda a imagem do banco que ela mostra
    /// (ID_Imagem) e o item de layout que ela representa (Layout_Item_ID). As duas propriedades são
    /// copiadas por Clone e gravadas pelos formatadores de anotação junto com as demais.
    /// </summary>
    public class DMAnnImageData : EmbeddedImageAnnotationData
    {
        public int ID_Imagem { get; set; }

        public int Layout_Item_ID { get; set; }
    }
}
