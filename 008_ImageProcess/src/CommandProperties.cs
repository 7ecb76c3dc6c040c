/*
 * Describes image commands and lists them in static catalogs. Each entry pairs a command Type with
 * a has-dialog flag, an icon name, a title and a short title. Two catalogs are filled: twelve
 * effects, mixing this project's Colorize, AutoEqualize, BooleanEdgeDetection and Unsharp with
 * Vintasoft commands, and five color filters. HistogramCommands and MedicalCommands are empty
 * arrays. CommandNamespace groups the effects and filters catalogs.
 */
using System;
using Vintasoft.Imaging.ImageProcessing;
using Vintasoft.Imaging.ImageProcessing.Color;
using Vintasoft.Imaging.ImageProcessing.Effects;
using Vintasoft.Imaging.ImageProcessing.Filters;
using Vintasoft.Imaging.ImageProcessing.Transforms;
using Vintasoft.Imaging.ImageProcessing.Fft.Filters;

namespace ImageProcess
{
    public struct CommandProperties
    {
        #region Commom properties

        private Type _type;
        private bool _hasdialog;
        private string _iconName;
        private string _title;
        private string _shortTitle;
        #endregion


        /// <summary>
        /// Builds a new descriptor on each read, with a null Type and empty strings.
        /// default(CommandProperties) differs from it because its strings are null.
        /// </summary>
        public static CommandProperties Empty
        {
            get
            {
                return new CommandProperties(null, false, "", "", "");
            }
        }

        /// <summary>
        /// ToString shows Title, not ShortTitle, and every catalog entry below passes an empty
        /// shortTitle.
        /// </summary>
        public CommandProperties(Type t, bool Hasdialog, string iconName, string title, string shortTitle)
        {
            _type = t;
            _hasdialog = Hasdialog;
            _iconName = iconName;
            _title = title;
            _shortTitle = shortTitle;
        }


        public Type Type
        {
            get
            {
                return _type;
            }
        }

        public bool HasDialog
        {
            get
            {
                return _hasdialog;
            }
        }

        public string IconName
        {
            get
            {
                return _iconName;
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
        }

        public string ShortTitle
        {
            get
            {
                return _shortTitle;
            }
        }

        public override string ToString()
        {
            // A descriptor whose Type is named String displays the fixed text Add border instead
            // of its title, and none of the catalogs here uses such a Type. Only Type.Name is
            // compared, so a type named String in any namespace matches.
            if (this.Type != null && this.Type.Name == "String")
            {
                return "Add border";
            }


            return _title;
        }

        /// <summary>
        /// Holds twelve effect entries, and HasDialog is false only for Colorize, Invert and
        /// AutoEqualize. Icon names are not unique, since meanshift appears twice, so an icon name
        /// cannot identify a command.
        /// </summary>
        private static readonly CommandProperties[] _effectsCommands2 = new CommandProperties[] {
			new CommandProperties(typeof(Colorize), false, "colorize", MultiLang.ml.ml_string(133, "Falso Colorido"), ""),
			new CommandProperties(typeof(ImageSharpeningCommand), true, "sharpen", MultiLang.ml.ml_string(134, "Sharpen"), ""),
			new CommandProperties(typeof(InvertCommand), false, "invert", MultiLang.ml.ml_string(35, "Inverter"), ""),
			new CommandProperties(typeof(EmbossCommand), true, "relevo1", MultiLang.ml.ml_string(135, "Relevo"), ""),
			new CommandProperties(typeof(ChangeBrightnessContrastCommand), true, "meanshift", MultiLang.ml.ml_string(136, "Brilho e Contraste"), ""),
			new CommandProperties(typeof(ChangeGammaCommand), true, "average", MultiLang.ml.ml_string(19, "Gamma"), ""),
			new CommandProperties(typeof(AutoEqualize), false, "nivel_automatico", MultiLang.ml.ml_string(137, "Auto Equalize"), ""),
			new CommandProperties(typeof(ResizeCommand), true, "escala", MultiLang.ml.ml_string(138, "Reescala"), ""),
			new CommandProperties(typeof(RotateCommand), true, "girar_custom", MultiLang.ml.ml_string(139, "Rotacionar"), ""),
			new CommandProperties(typeof(MeanCommand), true, "meanshift", MultiLang.ml.ml_string(140, "Desloca Média"), ""),
			new CommandProperties(typeof(BooleanEdgeDetection), true, "edge_detect", MultiLang.ml.ml_string(141, "Detecção de borda"), ""),
			new CommandProperties(typeof(Unsharp), true, "unsharp_mask", MultiLang.ml.ml_string(142, "Unsharp"), "")};
        /// <summary>
        /// Like the other catalog getters, returns the same array instance on every read, so a
        /// change to an element is seen everywhere.
        /// </summary>
        public static CommandProperties[] EffectsCommands2
        {
            get
            {
                return _effectsCommands2;
            }
        }

        /// <summary>
        /// An empty catalog: reading it yields a zero-length array, not null.
        /// </summary>
        private static readonly CommandProperties[] _histogramCommands = new CommandProperties[0];
        public static CommandProperties[] HistogramCommands
        {
            get
            {
                return _histogramCommands;
            }
        }

        /// <summary>
        /// Holds five color entries, and only the grayscale conversion has no dialog.
        /// </summary>
        private static readonly CommandProperties[] _filtersCommands = new CommandProperties[] {
			new CommandProperties(typeof(ChangePixelFormatToGrayscaleCommand), false, "gray_scale", MultiLang.ml.ml_string(143, "Escala de cinza"), ""),
            new CommandProperties(typeof(ChangeHueSaturationLuminanceCommand), true, "saturation", MultiLang.ml.ml_string(144, "Matiz, Saturação e Luminosidade"), ""),
			new CommandProperties(typeof(PosterizeCommand), true, "posterize", MultiLang.ml.ml_string(145, "Posterização"), ""),
			new CommandProperties(typeof(RemapColorsCommand), true, "resolucao", MultiLang.ml.ml_string(146, "Remapear Cores"), ""),
			new CommandProperties(typeof(MosaicCommand), true, "mosaico1", MultiLang.ml.ml_string(147, "Mosaico"), "")};
        public static CommandProperties[] FiltersCommands
        {
            get
            {
                return _filtersCommands;
            }
        }

        /// <summary>
        /// Empty like HistogramCommands, and not part of CommandNamespace.Namespaces.
        /// </summary>
        private static readonly CommandProperties[] _medicalCommands = new CommandProperties[0];
        public static CommandProperties[] MedicalCommands
        {
            get
            {
                return _medicalCommands;
            }
        }

    }
}
