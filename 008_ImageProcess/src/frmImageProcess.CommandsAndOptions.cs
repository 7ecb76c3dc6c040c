/*
 * Applies image-processing commands to the image shown in ActiveViewer and builds the parameter
 * dialogs that configure them. Run picks a branch by the command's runtime type. Some commands
 * reuse LastCommand, some take fixed defaults, and some open a frmOptions dialog from
 * CreateOptionsDialog and run the command it returns; Colorize, AutoEqualize and rotation change
 * the image directly. CreateOptionsDialog first has CreateDefaultOptions lay out controls by
 * reflection over the command's writable properties. It then finds those controls by their
 * prefixed names and sets ranges, titles and starting values, seeded from LastCommand when that is
 * the same type. The remaining Create and Set helpers add or configure single controls, and the
 * name prefixes they apply are what the later lookups depend on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DMComponents;
using System.Reflection;
using Vintasoft.Imaging.ImageProcessing;
using Vintasoft.Imaging.ImageProcessing.Info;
using Vintasoft.Imaging.UI;
using AForge.Imaging.Filters;
using AForge.Imaging;
using Vintasoft.Imaging.Annotation.UI;
using InternalDefault;

namespace ImageProcess
{
    public partial class frmImageProcess : Form
    {
        /// <summary>
        /// Chooses how the command gets its settings, then runs it against ActiveViewer.Image
        /// unless its branch already changed the image. A Cancel in any dialog returns at once and
        /// leaves the image untouched.
        /// </summary>
        private void Run(ProcessingCommandBase command, bool HasDialog, ref object ButtonPress)
        {
            frmOptions CommandParameters = null;
            // With chkOptionsBasic cleared, a caller that allows a dialog, and a command of the
            // same type as LastCommand, the previous settings are reused without asking. This test
            // comes first, so it overrides every type branch below.
            if (chkOptionsBasic.Checked == false && HasDialog != false && LastCommand != null && LastCommand.GetType() == command.GetType())
            {
                command = LastCommand;
                // The reused rotation goes through the annotation controller so annotations turn
                // with the image. RotateCommand is left out of the run block below, so this is the
                // only place the reused angle is applied.
                if (command is Vintasoft.Imaging.ImageProcessing.Transforms.RotateCommand)
                {
                    ActiveViewer.AnnotationDataController.RotateImageWithAnnotations(ActiveViewer.Image,
                        (float)(command as Vintasoft.Imaging.ImageProcessing.Transforms.RotateCommand).Angle,
                        BorderColorType.AutoColor);
                }
            }
            else if (command is Vintasoft.Imaging.ImageProcessing.Fft.Filters.ImageSharpeningCommand)
            {
                Vintasoft.Imaging.ImageProcessing.Fft.Filters.ImageSharpeningCommand cCommand = command as Vintasoft.Imaging.ImageProcessing.Fft.Filters.ImageSharpeningCommand;
                // A dialog appears only when chkOptionsBasic is checked and the caller allows one;
                // otherwise the fixed values below are used.
                if (chkOptionsBasic.Checked && HasDialog)
                {
                    CommandParameters = CreateOptionsDialog(cCommand, true);
                    if (CommandParameters.ShowDialog(this) == DialogResult.OK)
                    {
                        command = CommandParameters.GetCommand();
                    }
                    else return;
                }
                else
                {
                    // Fixed settings for the no-dialog path; Radius 30 is also the trackbar
                    // fallback in CreateOptionsDialog.
                    cCommand.Radius = 30;
                    cCommand.Filter = Vintasoft.Imaging.ImageProcessing.Fft.Filtering.FrequencyFilterType.BandPass;
                    cCommand.BlendingMode = Vintasoft.Imaging.ImageProcessing.BlendingMode.DarkColor;
                    cCommand.GrayscaleFiltration = true;
                    cCommand.OverlayAlpha = 1f;
                }
            }
            else if (command is Colorize)
            {
                Colorize cCommand = command as Colorize;
                // Colorize skips both the dialog and the run block. The LUT type is read from the
                // Tag of cmnuColorize, which must hold a clsLUT.eTypesLUT value or the unboxing
                // cast throws.
                ActiveViewer.Image = cCommand.Process(ActiveViewer.Image, (InternalDefault.clsLUT.eTypesLUT)cmnuColorize.Tag);
            }
            else if (command is Vintasoft.Imaging.ImageProcessing.Filters.EmbossCommand)
            {
                Vintasoft.Imaging.ImageProcessing.Filters.EmbossCommand cCommand = command as Vintasoft.Imaging.ImageProcessing.Filters.EmbossCommand;
                // Same choice as the sharpening branch: a dialog only with chkOptionsBasic checked
                // and HasDialog, else LightDirection 45 and Depth 3, which are also the dialog's
                // fallback values.
                if (chkOptionsBasic.Checked && HasDialog)
                {
                    CommandParameters = CreateOptionsDialog(cCommand, true);
                    if (CommandParameters.ShowDialog(this) == DialogResult.OK)
                    {
                        command = CommandParameters.GetCommand();
                    }
                    else return;
                }
                else
                {
                    cCommand.LightDirection = 45;
                    cCommand.Depth = 3;
                }
            }
            else if (command is Vintasoft.Imaging.ImageProcessing.Color.ChangeBrightnessContrastCommand)
            {
                Vintasoft.Imaging.ImageProcessing.Color.ChangeBrightnessContrastCommand cCommand = command as Vintasoft.Imaging.ImageProcessing.Color.ChangeBrightnessContrastCommand;
                // Each type from here on opens its dialog whenever the reuse test above did not
                // apply, whatever chkOptionsBasic is, and GetCommand supplies the command that
                // runs.
                CommandParameters = CreateOptionsDialog(cCommand, true);
                if (CommandParameters.ShowDialog(this) == DialogResult.OK)
                {
                    command = CommandParameters.GetCommand();
                }
                else return;
            }
            else if (command is Vintasoft.Imaging.ImageProcessing.Color.ChangeGammaCommand)
            {
                Vintasoft.Imaging.ImageProcessing.Color.ChangeGammaCommand cCommand = command as Vintasoft.Imaging.ImageProcessing.Color.ChangeGammaCommand;
                CommandParameters = CreateOptionsDialog(cCommand, true);
                if (CommandParameters.ShowDialog(this) == DialogResult.OK)
                {
                    command = CommandParameters.GetCommand();
                }
                else return;
            }
            else if (command is AutoEqualize)
            {
                AutoEqualize cCommand = command as AutoEqualize;
                // AutoEqualize replaces the viewer image itself and is excluded from the run block
                // below.
                ActiveViewer.Image = cCommand.Process(ActiveViewer.Image);
            }
            else if (command is Vintasoft.Imaging.ImageProcessing.ResizeCommand)
            {
                Vintasoft.Imaging.ImageProcessing.ResizeCommand cCommand = command as Vintasoft.Imaging.ImageProcessing.ResizeCommand;
                CommandParameters = CreateOptionsDialog(cCommand, true);
                if (CommandParameters.ShowDialog(this) == DialogResult.OK)
                {
                    command = CommandParameters.GetCommand();
                }
                else return;
            }
            else if (command is Vintasoft.Imaging.ImageProcessing.Transforms.RotateCommand)
            {
                Vintasoft.Imaging.ImageProcessing.Transforms.RotateCommand cCommand = command as Vintasoft.Imaging.ImageProcessing.Transforms.RotateCommand;
                CommandParameters = CreateOptionsDialog(cCommand, true);
                if (CommandParameters.ShowDialog(this) == DialogResult.OK)
                {
                    command = CommandParameters.GetCommand();
                    (command as Vintasoft.Imaging.ImageProcessing.Transforms.RotateCommand).BorderColor = Color.Black;

                    // The angle is cast to float for the annotation controller, and the border
                    // here comes from BorderColorType.AutoColor. RotateCommand is not executed
                    // below, so this call is the whole rotation.
                    ActiveViewer.AnnotationDataController.RotateImageWithAnnotations(ActiveViewer.Image,
                        (float)(command as Vintasoft.Imaging.ImageProcessing.Transforms.RotateCommand).Angle,
                        BorderColorType.AutoColor);

                }
                else return;
            }
            else if (command is Vintasoft.Imaging.ImageProcessing.Effects.MosaicCommand)
            {
                Vintasoft.Imaging.ImageProcessing.Effects.MosaicCommand cCommand = command as Vintasoft.Imaging.ImageProcessing.Effects.MosaicCommand;
                CommandParameters = CreateOptionsDialog(cCommand, true);
                if (CommandParameters.ShowDialog(this) == DialogResult.OK)
                {
                    command = CommandParameters.GetCommand();
                }
                else return;
            }
            else if (command is Vintasoft.Imaging.ImageProcessing.Color.ChangeHueSaturationLuminanceCommand)
            {
                Vintasoft.Imaging.ImageProcessing.Color.ChangeHueSaturationLuminanceCommand cCommand = command as Vintasoft.Imaging.ImageProcessing.Color.ChangeHueSaturationLuminanceCommand;
                CommandParameters = CreateOptionsDialog(cCommand, true);
                if (CommandParameters.ShowDialog(this) == DialogResult.OK)
                {
                    command = CommandParameters.GetCommand();
                }
                else return;
            }
            else if (command is Vintasoft.Imaging.ImageProcessing.Filters.MeanCommand)
            {
                Vintasoft.Imaging.ImageProcessing.Filters.MeanCommand cCommand = command as Vintasoft.Imaging.ImageProcessing.Filters.MeanCommand;
                CommandParameters = CreateOptionsDialog(cCommand, true);
                if (CommandParameters.ShowDialog(this) == DialogResult.OK)
                {
                    command = CommandParameters.GetCommand();
                }
                else return;
            }
            else if (command is Vintasoft.Imaging.ImageProcessing.Color.PosterizeCommand)
            {
                Vintasoft.Imaging.ImageProcessing.Color.PosterizeCommand cCommand = command as Vintasoft.Imaging.ImageProcessing.Color.PosterizeCommand;
                CommandParameters = CreateOptionsDialog(cCommand, true);
                if (CommandParameters.ShowDialog(this) == DialogResult.OK)
                {
                    command = CommandParameters.GetCommand();
                }
                else return;
            }
            else if (command is Vintasoft.Imaging.ImageProcessing.Color.RemapColorsCommand)
            {
                Vintasoft.Imaging.ImageProcessing.Color.RemapColorsCommand cCommand = command as Vintasoft.Imaging.ImageProcessing.Color.RemapColorsCommand;


                CommandParameters = CreateOptionsDialog(cCommand, true);
                if (CommandParameters.ShowDialog(this) == DialogResult.OK)
                {
                    command = CommandParameters.GetCommand();
                }
                else return;
            }
            else if (command is Vintasoft.Imaging.ImageProcessing.ChangePixelFormatToGrayscaleCommand)
            {
            }
            else if (command is Vintasoft.Imaging.ImageProcessing.Filters.ConvolutionCommand)
            {
                Vintasoft.Imaging.ImageProcessing.Filters.ConvolutionCommand cCommand = command as Vintasoft.Imaging.ImageProcessing.Filters.ConvolutionCommand;
                CommandParameters = CreateOptionsDialog(cCommand, true);
                if (CommandParameters.ShowDialog(this) == DialogResult.OK)
                {
                    command = CommandParameters.GetCommand();
                }
                else return;
            }
            else if (command is Unsharp)
            {
                // Unsharp and BooleanEdgeDetection also go through the dialog, but both types are
                // excluded from the run block below.
                Unsharp cCommand = command as Unsharp;
                CommandParameters = CreateOptionsDialog(cCommand, true);
                if (CommandParameters.ShowDialog(this) == DialogResult.OK)
                {
                    command = CommandParameters.GetCommand();
                }
                else return;
            }
            else if (command is BooleanEdgeDetection)
            {
                BooleanEdgeDetection cCommand = command as BooleanEdgeDetection;
                CommandParameters = CreateOptionsDialog(cCommand, true);
                if (CommandParameters.ShowDialog(this) == DialogResult.OK)
                {
                    command = CommandParameters.GetCommand();
                }
                else return;
            }

            Cursor = Cursors.WaitCursor;
            // Types already applied above, or handled only through their dialogs, are left out
            // here; a null command also stops execution.
            if (!(command is Colorize) &&
                !(command is AutoEqualize) &&
                !(command is Vintasoft.Imaging.ImageProcessing.Transforms.RotateCommand) &&
                !(command is Unsharp) &&
                !(command is BooleanEdgeDetection)
                && command != null)
            {
                // When a dialog was shown and reports AutoApply, execution here is skipped.
                // Without a dialog, as on the reuse or fixed-default paths, the command always
                // runs.
                if (CommandParameters == null || (CommandParameters != null && !CommandParameters.AutoApply))
                {
                    // An unsupported pixel format is converted in place first: Indexed8, then
                    // Rgb24, then the first format a fresh ChangePixelFormatCommand lists. The
                    // conversion stays on the image even if the command later throws.
                    if (!command.IsPixelFormatSupported(ActiveViewer.Image.PixelFormat))
                    {
                        if (command.IsPixelFormatSupported(Vintasoft.Imaging.PixelFormat.Indexed8))
                        {
                            new Vintasoft.Imaging.ImageProcessing.ChangePixelFormatCommand(Vintasoft.Imaging.PixelFormat.Indexed8).ExecuteInPlace(ActiveViewer.Image);
                        }
                        else if (command.IsPixelFormatSupported(Vintasoft.Imaging.PixelFormat.Rgb24))
                        {
                            new Vintasoft.Imaging.ImageProcessing.ChangePixelFormatCommand(Vintasoft.Imaging.PixelFormat.Rgb24).ExecuteInPlace(ActiveViewer.Image);
                        }
                        else
                        {
                            // Last resort: this takes the first entry of
                            // ChangePixelFormatCommand's own supported list, which is not checked
                            // against the command.
                            new Vintasoft.Imaging.ImageProcessing.ChangePixelFormatCommand(new Vintasoft.Imaging.ImageProcessing.ChangePixelFormatCommand().SupportedPixelFormats[0]).ExecuteInPlace(ActiveViewer.Image);
                        }
                    }
                    if (command is Vintasoft.Imaging.ImageProcessing.Fft.Filters.ImageSharpeningCommand)
                    {
                        // The sharpening radius is split into passes of at most 50. For example, a
                        // radius of 80 runs once at 50 and again at 30, and with the dialog
                        // maximum of 100, two passes cover every trackbar value.
                        float fRadius = (command as Vintasoft.Imaging.ImageProcessing.Fft.Filters.ImageSharpeningCommand).Radius;
                        (command as Vintasoft.Imaging.ImageProcessing.Fft.Filters.ImageSharpeningCommand).Radius = fRadius > 50 ? 50 : fRadius;
                        CompositeCommand costCommand;
                        if (fRadius > 50)
                        {
                            // The second pass copies BlendingMode and Filter from the first and
                            // forces OverlayAlpha to 1. Its other settings stay at the
                            // constructor's defaults.
                            Vintasoft.Imaging.ImageProcessing.Fft.Filters.ImageSharpeningCommand sharpComamandNew = new Vintasoft.Imaging.ImageProcessing.Fft.Filters.ImageSharpeningCommand();
                            sharpComamandNew.BlendingMode = (command as Vintasoft.Imaging.ImageProcessing.Fft.Filters.ImageSharpeningCommand).BlendingMode;
                            sharpComamandNew.Filter = (command as Vintasoft.Imaging.ImageProcessing.Fft.Filters.ImageSharpeningCommand).Filter;
                            sharpComamandNew.OverlayAlpha = 1f;
                            sharpComamandNew.Radius = fRadius - 50;
                            // The composite converts to Indexed8 first, then applies the passes in
                            // order, all in place on the viewer image.
                            costCommand = new Vintasoft.Imaging.ImageProcessing.CompositeCommand
                            (
                            new ChangePixelFormatCommand(Vintasoft.Imaging.PixelFormat.Indexed8),
                            command,
                            sharpComamandNew
                            );

                        }
                        else
                        {
                            costCommand = new Vintasoft.Imaging.ImageProcessing.CompositeCommand
                            (
                            new ChangePixelFormatCommand(Vintasoft.Imaging.PixelFormat.Indexed8),
                            command
                            );
                        }
                        costCommand.ExecuteInPlace(ActiveViewer.Image);
                    }
                    else
                    {
                        // Other commands return a new image, which replaces the one in the viewer.
                        ActiveViewer.Image = command.Execute(ActiveViewer.Image);
                    }
                }
            }
            // Disposes the dialog once its command has been taken.
            if (CommandParameters != null)
                CommandParameters.Dispose();
        }

        private void ApplyBrightnessContrastGamma()
        {
        }

        /// <summary>
        /// Builds the dialog in two stages. CreateDefaultOptions adds a control per listed
        /// property, then the branch for the command's type finds trackbars named trb_ plus the
        /// property name and sets their range, title and start value. Any exception in either stage
        /// is caught, so the caller can get a partly configured dialog, or null if construction
        /// itself threw.
        /// </summary>
        private frmOptions CreateOptionsDialog(Vintasoft.Imaging.ImageProcessing.ProcessingCommandBase command, bool autoApply)
        {
            frmOptions options = null;
            try
            {
                options = CreateDefaultOptions(command, autoApply);
                if (command is Vintasoft.Imaging.ImageProcessing.Fft.Filters.ImageSharpeningCommand)
                {
                    // SetTrackBar takes Max before Min, so the range here is 1 to 100. The start
                    // is LastCommand's radius when that is a sharpening command, else 30, and the
                    // float radius is truncated to int.
                    SetTrackBar(options, "trb_Radius", MultiLang.ml.ml_string(162, "Intensidade"), 100, 1, (int)(LastCommand is Vintasoft.Imaging.ImageProcessing.Fft.Filters.ImageSharpeningCommand ? (LastCommand as Vintasoft.Imaging.ImageProcessing.Fft.Filters.ImageSharpeningCommand).Radius : 30));
                }
                else if (command is Vintasoft.Imaging.ImageProcessing.Filters.EmbossCommand)
                {
                    // Emboss direction spans 0 to 359 and depth 1 to 10; they fall back to 45 and
                    // 3, the values Run uses without a dialog.
                    SetTrackBar(options, "trb_LightDirection", MultiLang.ml.ml_string(163, "Direção da Luz"), 359, 0, LastCommand is Vintasoft.Imaging.ImageProcessing.Filters.EmbossCommand ? (LastCommand as Vintasoft.Imaging.ImageProcessing.Filters.EmbossCommand).LightDirection : 45);
                    SetTrackBar(options, "trb_Depth", MultiLang.ml.ml_string(164, "Profundidade"), 10, 1, LastCommand is Vintasoft.Imaging.ImageProcessing.Filters.EmbossCommand ? (LastCommand as Vintasoft.Imaging.ImageProcessing.Filters.EmbossCommand).Depth : 3);
                }
                else if (command is Vintasoft.Imaging.ImageProcessing.Color.ChangeBrightnessContrastCommand)
                {
                    // Brightness and contrast both span -100 to 100 and fall back to -20 and 20
                    // when LastCommand is another type.
                    SetTrackBar(options, "trb_Brightness", MultiLang.ml.ml_string(20, "Brilho"), 100, -100, LastCommand is Vintasoft.Imaging.ImageProcessing.Color.ChangeBrightnessContrastCommand ? (LastCommand as Vintasoft.Imaging.ImageProcessing.Color.ChangeBrightnessContrastCommand).Brightness : -20);
                    SetTrackBar(options, "trb_Contrast", MultiLang.ml.ml_string(21, "Contraste"), 100, -100, LastCommand is Vintasoft.Imaging.ImageProcessing.Color.ChangeBrightnessContrastCommand ? (LastCommand as Vintasoft.Imaging.ImageProcessing.Color.ChangeBrightnessContrastCommand).Contrast : 20);
                }
                else if (command is Vintasoft.Imaging.ImageProcessing.Color.ChangeGammaCommand)
                {
                    // Gamma is set on the control for the Red property, with range -60 to 500. It
                    // starts from LastCommand's Red truncated to int, or 100.
                    SetTrackBar(options, "trb_Red", MultiLang.ml.ml_string(19, "Gamma"), 500, -60, (int)(LastCommand is Vintasoft.Imaging.ImageProcessing.Color.ChangeGammaCommand ? (LastCommand as Vintasoft.Imaging.ImageProcessing.Color.ChangeGammaCommand).Red : 100.0));
                }
                else if (command is Vintasoft.Imaging.ImageProcessing.ResizeCommand)
                {
                    SetTrackBar(options, "trb_Width", MultiLang.ml.ml_string(59, "Largura"), 10000, 1, LastCommand is Vintasoft.Imaging.ImageProcessing.ResizeCommand ? (LastCommand as Vintasoft.Imaging.ImageProcessing.ResizeCommand).Width : 640);
                    // Height falls back to ImgMaxSize from dmConfig.dmCaptura while width falls
                    // back to 640; both span 1 to 10000.
                    SetTrackBar(options, "trb_Height", MultiLang.ml.ml_string(165, "Altura"), 10000, 1, LastCommand is Vintasoft.Imaging.ImageProcessing.ResizeCommand ? (LastCommand as Vintasoft.Imaging.ImageProcessing.ResizeCommand).Height : this.dmConfig.dmCaptura.ImgMaxSize);

                    // The interpolation combo, added empty by CreateDefaultOptions, is filled with
                    // every InterpolationMode value. The previous choice is reselected only when
                    // LastCommand is the same type.
                    foreach (System.Drawing.Drawing2D.InterpolationMode values in Enum.GetValues(typeof(System.Drawing.Drawing2D.InterpolationMode)))
                    {
                        options.AddComboItem("cmb_InterpolationMode", values);
                    }

                    if (LastCommand != null && LastCommand.GetType().Equals(command.GetType()))
                    {
                        options.ComboSetItem("cmb_InterpolationMode", (LastCommand as Vintasoft.Imaging.ImageProcessing.ResizeCommand).InterpolationMode);
                    }
                    // The KeepProportion checkbox, placed at mid width by CreateDefaultOptions, is
                    // moved to 10 pixels in from the right edge and anchored right so it keeps
                    // that distance when the form is resized.
                    options.Controls["chk_KeepProportion"].Left = options.Width - options.Controls["chk_KeepProportion"].Width - 10;
                    options.Controls["chk_KeepProportion"].Anchor = AnchorStyles.Top | AnchorStyles.Right;
                }
                else if (command is Vintasoft.Imaging.ImageProcessing.Transforms.RotateCommand)
                {
                    // Starting values from here on are fixed and never come from LastCommand;
                    // rotation spans -360 to 360 and starts at 0.
                    SetTrackBar(options, "trb_Angle", MultiLang.ml.ml_string(166, "Angulo"), 360, -360, 0);
                }
                else if (command is Vintasoft.Imaging.ImageProcessing.Effects.MosaicCommand)
                {
                    SetTrackBar(options, "trb_TileSize", MultiLang.ml.ml_string(127, "Dimensão"), 100, 2, 10);
                }
                else if (command is Vintasoft.Imaging.ImageProcessing.Color.ChangeHueSaturationLuminanceCommand)
                {
                    SetTrackBar(options, "trb_Hue", MultiLang.ml.ml_string(167, "Matiz"), 180, -180, 0);
                    SetTrackBar(options, "trb_Saturation", MultiLang.ml.ml_string(168, "Saturação"), 100, -100, 0);
                    SetTrackBar(options, "trb_Luminance", MultiLang.ml.ml_string(169, "Luminosidade"), 100, -100, 0);
                }
                else if (command is Vintasoft.Imaging.ImageProcessing.Filters.MeanCommand)
                {
                    // The mean window size spans 1 to 51 and starts at 1.
                    SetTrackBar(options, "trb_WindowSize", MultiLang.ml.ml_string(127, "Dimensão"), 51, 1, 1);
                }
                else if (command is Vintasoft.Imaging.ImageProcessing.Color.PosterizeCommand)
                {
                    SetTrackBar(options, "trb_ColorCount", MultiLang.ml.ml_string(170, "Nível"), 256, 1, 10);
                }
                else if (command is Vintasoft.Imaging.ImageProcessing.Color.RemapColorsCommand)
                {
                    // RemapColors gets one trackbar per channel, each spanning 2 to 50 and
                    // starting at 2.
                    SetTrackBar(options, "trb_Blue", MultiLang.ml.ml_string(171, "Azul"), 50, 2, 2);
                    SetTrackBar(options, "trb_Green", MultiLang.ml.ml_string(172, "Verde"), 50, 2, 2);
                    SetTrackBar(options, "trb_Red", MultiLang.ml.ml_string(173, "Vermelho"), 50, 2, 2);
                }
                else if (command is Unsharp)
                {
                    SetTrackBar(options, "trb_Intensity", MultiLang.ml.ml_string(162, "Intensidade"), 300, 0, 100);
                    // The matrix label is retitled and the cmb_uMatrix combo is filled with every
                    // Matrix.eMatrix value; both controls are looked up by name on the dialog.
                    options.Controls["lbluMatrix"].Text = MultiLang.ml.ml_string(174, "Matriz");
                    foreach (InternalDefault.Matrix.eMatrix values in Enum.GetValues(typeof(InternalDefault.Matrix.eMatrix)))
                    {
                        options.AddComboItem("cmb_uMatrix", values);
                    }
                }
                else if (command is Vintasoft.Imaging.ImageProcessing.Filters.ConvolutionCommand)
                {
                    SetTrackBar(options, "trb_Divisor", MultiLang.ml.ml_string(175, "Divisor"), 100, 1, 1);
                    // Divisor and OffSet both span 1 to 100 and start at 1; OffSet and Threshold
                    // below use fixed titles that do not go through MultiLang.
                    SetTrackBar(options, "trb_OffSet", "OffSet", 100, 1, 1);
                }
                else if (command is BooleanEdgeDetection)
                {
                    SetTrackBar(options, "trb_Threshold", "Threshold", 200, 1, 1);
                }
                options.SetSizeForm();
            }
            catch
            {
            }
            return options;
        }

        /// <summary>
        /// Builds a dialog from ReceitaCommand entries rather than a command object, with one
        /// control per cmdParams entry chosen by the runtime type name of its ParamValue. The form
        /// is created lazily on the first parameter, so a list with no parameters returns null.
        /// </summary>
        private frmOptions CreateDefaultOptions(object lista, bool autoApply = false)
        {
            frmOptions options = null;
            List<InternalDefault.ReceitaCommand> list = lista as List<InternalDefault.ReceitaCommand>;
            if (lista != null)
            {
                int I = 5;
                Label Texto = null;
                for (int i = 0; i < list.Count ; i++)
                {
                    for (int j = 0; j < list[i].cmdParams.Count ; j++)
                    {
                        if (options == null)
                        {
                            options = new frmOptions(this, autoApply);
                        }
                        // Lower-cased type names decide the control. Int16, Int32 and Int64 start
                        // with int and get a trackbar, Boolean gets a label and checkbox, and
                        // Single gets a trackbar; any other type gets no control.
                        if (list[i].cmdParams[j].ParamValue.GetType().Name.ToLower().StartsWith("int"))
                        {
                            // The trackbar is named trb_ plus ParamName so SetTrackBar can find it
                            // next, with range and title taken from ParamMax, ParamMin and
                            // ParamText.
                            CreateTrackValue(options, list[i].cmdParams[j].ParamName, list[i].cmdParams[j].ParamName, 5, I);
                            I += SEPARETE_GROUP_POS;
                            SetTrackBar(options, "trb_" + list[i].cmdParams[j].ParamName, list[i].cmdParams[j].ParamText, list[i].cmdParams[j].ParamMax, list[i].cmdParams[j].ParamMin, (int)list[i].cmdParams[j].ParamValue);
                        }
                        else if (list[i].cmdParams[j].ParamValue.GetType().Name.ToLower().StartsWith("bool"))
                        {
                            Texto = CreateLabel(options, list[i].cmdParams[j].ParamName, 5, I);
                            I += SEPARETE_POS;
                            CreateCheckBox(options, list[i].cmdParams[j].ParamName, "", Texto.Location.X + Texto.Width + 5, Texto.Location.Y, (bool)list[i].cmdParams[j].ParamValue);
                        }
                        else if (list[i].cmdParams[j].ParamValue.GetType().Name.ToLower().StartsWith("float") ||
                            list[i].cmdParams[j].ParamValue.GetType().Name.ToLower().StartsWith("single"))
                        {
                            CreateTrackValue(options, list[i].cmdParams[j].ParamName, list[i].cmdParams[j].ParamName, 5, I);
                            I += SEPARETE_GROUP_POS;
                            // The value is converted to Single and then truncated toward zero, so
                            // 2.7 starts the trackbar at 2 and -2.7 at -2.
                            SetTrackBar(options, "trb_" + list[i].cmdParams[j].ParamName, list[i].cmdParams[j].ParamText, list[i].cmdParams[j].ParamMax, list[i].cmdParams[j].ParamMin, (int)Convert.ToSingle(list[i].cmdParams[j].ParamValue));
                        }
                    }
                }
            }
            // SetSizeForm runs only if at least one parameter created the form.
            if (options != null)
            {
                options.SetSizeForm();
            }
            return options;
        }

        /// <summary>
        /// Lays out a control for each public writable property of the command whose name is in the
        /// list from OptionProperties, in the order GetProperties returns them. Enums get a label
        /// and an empty combo, and numeric types a trackbar titled with the property name. Booleans
        /// get a label and checkbox. Trackbar ranges are left for CreateOptionsDialog to set.
        /// </summary>
        private frmOptions CreateDefaultOptions(Vintasoft.Imaging.ImageProcessing.ProcessingCommandBase command, bool autoApply)
        {
            frmOptions options = new frmOptions(this, command, autoApply);
            int I = 5;
            Label Texto = null;
            // Exclude holds the property names that get a control; any property missing from it is
            // skipped.
            List<string> Exclude = OptionProperties(command);

            for (int i = 0; i < command.GetType().GetProperties().Count(); i++)
            {
                if (Exclude.Contains(command.GetType().GetProperties()[i].Name) && command.GetType().GetProperties()[i].CanWrite)
                {
                    if (command.GetType().GetProperties()[i].PropertyType.IsEnum)
                    {
                        Texto = CreateLabel(options, command.GetType().GetProperties()[i].Name, 5, I);
                        I += SEPARETE_POS;
                        CreateComboBox(options, command.GetType().GetProperties()[i].Name, Texto.Location.X + Texto.Width + 5, Texto.Location.Y);
                    }
                    else if (command.GetType().GetProperties()[i].PropertyType.Name.ToLower().StartsWith("int"))
                    {
                        // Only type names starting with int match here, so Int16, Int32 and Int64
                        // qualify while unsigned types, whose names start with uint, get no
                        // control.
                        CreateTrackValue(options, command.GetType().GetProperties()[i].Name, command.GetType().GetProperties()[i].Name, 5, I);
                        I += SEPARETE_GROUP_POS;
                    }
                    else if (command.GetType().GetProperties()[i].PropertyType.Name.ToLower().StartsWith("bool"))
                    {
                        Texto = CreateLabel(options, command.GetType().GetProperties()[i].Name, 5, I);
                        I += SEPARETE_POS;
                        // The checkbox starts from the current value of the property on the
                        // command passed in, read by reflection.
                        CreateCheckBox(options, command.GetType().GetProperties()[i].Name, "", Texto.Location.X + Texto.Width + 5, Texto.Location.Y, (bool)command.GetType().GetProperties()[i].GetValue(command, null));
                    }
                    else if (command.GetType().GetProperties()[i].PropertyType.Name.ToLower().StartsWith("float") ||
                        command.GetType().GetProperties()[i].PropertyType.Name.ToLower().StartsWith("single") ||
                        command.GetType().GetProperties()[i].PropertyType.Name.ToLower().StartsWith("double"))
                    {
                        // Single and Double properties share the trackbar path; their values reach
                        // the trackbar only as ints through SetTrackBar.
                        CreateTrackValue(options, command.GetType().GetProperties()[i].Name, command.GetType().GetProperties()[i].Name, 5, I);
                        I += SEPARETE_GROUP_POS;
                    }
                }
            }
            // For resize, a KeepProportion checkbox starts checked at half the form width, one
            // SEPARETE_POS above the next free row; CreateOptionsDialog later moves it to the
            // right edge.
            if (command is Vintasoft.Imaging.ImageProcessing.ResizeCommand && OptionProperties(command).Contains("KeepProportion"))
            {
                CreateCheckBox(options, "KeepProportion", MultiLang.ml.ml_string(178, "Manter Proporção"), options.Width / 2, I - SEPARETE_POS, true);
            }
            return options;
        }

        /// <summary>
        /// Finds the trackbar through GetObject by its full name, such as trb_Radius, and sets
        /// Maximum, Minimum, Value and then the title in that order. A name with no matching
        /// ucTrackBar leaves trackBar null, so the first assignment throws.
        /// </summary>
        private void SetTrackBar(frmOptions control, string name, string title, int Max, int Min, int Value)
        {
            ucTrackBar trackBar = control.GetObject(name) as ucTrackBar;
            trackBar.Maximum = Max;
            trackBar.Minimum = Min;
            trackBar.Value = Value;
            trackBar.Texto = title;
        }

        /// <summary>
        /// Searches all nested controls and takes the first match, so no match throws on the index.
        /// NumericUpDown throws ArgumentOutOfRangeException for a Value outside Minimum to Maximum,
        /// so Value must lie in the new range.
        /// </summary>
        private void SetNumericUpDown(Control control, string name, int Max, int Min, int Value)
        {
            NumericUpDown num = control.Controls.Find(name, true)[0] as NumericUpDown;
            num.Maximum = Max;
            num.Minimum = Min;
            num.Value = Value;
        }

        /// <summary>
        /// Each float is converted to decimal first, and NaN or infinity cannot convert and throws
        /// OverflowException.
        /// </summary>
        private void SetNumericUpDown(Control control, string name, float Max, float Min, float Value)
        {
            NumericUpDown num = control.Controls.Find(name, true)[0] as NumericUpDown;
            num.Maximum = (decimal)Max;
            num.Minimum = (decimal)Min;
            num.Value = (decimal)Value;
        }

        /// <summary>
        /// Adds an unconfigured NumericUpDown named num_ plus name at the given point and brings it
        /// to the front of the z-order.
        /// </summary>
        private void CreateNumericUpDown(Control form, string name, int x, int y)
        {
            NumericUpDown num = new NumericUpDown();
            num.Name = "num_" + name;
            num.Location = new Point(x, y);
            form.Controls.Add(num);
            num.BringToFront();
        }

        /// <summary>
        /// The trb_ prefix added here is what SetTrackBar and the dialog's lookups expect, so name
        /// must be the bare property or parameter name.
        /// </summary>
        private void CreateTrackValue(Control form, string name, string Titulo, int x, int y)
        {
            ucTrackBar trackBar = new ucTrackBar(Titulo);
            trackBar.Name = "trb_" + name;
            trackBar.Location = new Point(x, y);
            form.Controls.Add(trackBar);
            trackBar.BringToFront();
        }

        /// <summary>
        /// Label names get lbl with no underscore, unlike the other helpers, and show the raw name
        /// as text. The label is returned so callers can place a control beside it.
        /// </summary>
        private Label CreateLabel(Control form, string name, int x, int y)
        {
            Label l = new Label();
            l.Name = "lbl" + name;
            l.Location = new Point(x, y);
            l.Text = name;
            form.Controls.Add(l);
            l.BringToFront();
            return l;
        }

        /// <summary>
        /// The combo is a DropDownList, so only items added later, for example through
        /// AddComboItem, can be chosen.
        /// </summary>
        private void CreateComboBox(Control form, string name, int x, int y)
        {
            ComboBox cmb = new ComboBox();
            cmb.Name = "cmb_" + name;
            cmb.Location = new Point(x, y);
            cmb.DropDownStyle = ComboBoxStyle.DropDownList;
            form.Controls.Add(cmb);
            cmb.BringToFront();
        }

        /// <summary>
        /// AutoSize makes the checkbox width follow its title, so an empty title leaves just the
        /// box.
        /// </summary>
        private void CreateCheckBox(Control form, string name, string title, int x, int y, bool Checked)
        {
            CheckBox chk = new CheckBox();
            chk.AutoSize = true;
            chk.Name = "chk_" + name;
            chk.Location = new Point(x, y);
            chk.Checked = Checked;
            chk.Text = title;
            form.Controls.Add(chk);
            chk.BringToFront();
        }

        /// <summary>
        /// Unlike the other helpers, this sets an explicit size and returns the group box so
        /// callers can add controls inside it.
        /// </summary>
        private GroupBox CreateGroupBox(Control form, string name, string Title, int width, int height, int x, int y)
        {
            GroupBox gb = new GroupBox();
            gb.Name = "grb_" + name;
            gb.Text = Title;
            gb.Width = width;
            gb.Height = height;
            gb.Location = new Point(x, y);
            form.Controls.Add(gb);
            gb.BringToFront();
            return gb;
        }

        /// <summary>
        /// Radio buttons added to the same parent form one exclusive group, because WinForms groups
        /// them by container.
        /// </summary>
        private void CreateRadioButton(Control control, string name, string text, int x, int y, bool Checked)
        {
            RadioButton rdb = new RadioButton();
            rdb.Name = "rdb_" + name;
            rdb.Checked = Checked;
            rdb.Text = text;
            rdb.Location = new Point(x, y);
            control.Controls.Add(rdb);
            rdb.BringToFront();
        }

        #region Events

        /// <summary>
        /// Both handlers pass their checkbox to chkTitles_CheckeChanged and differ only in the
        /// panel: flwBasic here, flwSpecial below.
        /// </summary>
        private void chkTitle_CheckedChanged(object sender, EventArgs e)
        {
            chkTitles_CheckeChanged(flwBasic, sender as CheckBox);
        }

        private void chkTitlesSpecial_CheckedChanged(object sender, EventArgs e)
        {
            chkTitles_CheckeChanged(flwSpecial, sender as CheckBox);
        }
        #endregion
    }
}
