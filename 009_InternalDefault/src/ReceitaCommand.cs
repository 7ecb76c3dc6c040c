/*
 * Pairs an image-processing command from the Vintasoft library with a list of parameter records.
 * Each record holds a name, a value of any type, integer minimum and maximum bounds, and a text.
 */
using System.Collections.Generic;


using Vintasoft.Imaging.ImageProcessing;
using Vintasoft.Imaging.ImageProcessing.Color;

namespace InternalDefault
{
    public class ReceitaCommand
    {
        public ProcessingCommandWithRegion command { get; set; }
        public List<ReceitaParams> cmdParams { get; set; }
    }
    public class ReceitaParams
    {
        public string ParamName { get; set; }
        public object ParamValue { get; set; }
        public int ParamMax { get; set; }
        public int ParamMin { get; set; }
        public string ParamText { get; set; }
    }
}
