/*
 * Drives the image-capture workspace form end to end on the test thread. The constructor sets the
 * language, licence state, configuration and connection strings, inserts a new patient and opens
 * the form for it. Each test then clicks the form's buttons through reflection and checks the rows
 * saved for the patient and the thumbnails shown. A Windows Forms timer polls for modal forms: it
 * answers message boxes through resposta and records their text in messages, and it passes any
 * other modal form once to onDialog. Every wait goes through Until, which pumps messages and
 * rethrows a failure caught inside a dialog handler. Dispose closes the form and deletes the
 * patient's videos and then the patient.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvviZa;
using NorbeNex;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The capture jobs of the image workspace, each from its button: frmCapturaBase built as the program builds it
    /// (frmCapturaBase(idPaciente)) for a new patient, on a demonstration copy within its trial days (the state Program.Main
    /// leaves behind its licence checks). The devices are the stand-ins of stubs/ (camera, joystick, sensor, scanner).
    /// A timer on the test thread answers each message box and hands other modal forms to OnDialog.
    /// </summary>
    public class CaptureTests : IDisposable
    {
        /// <summary>
        /// The patient inserted by the constructor. Its ID opens the form and scopes every query in
        /// these tests, and Dispose deletes it.
        /// </summary>
        readonly DataBase.Paciente paciente;
        /// <summary>
        /// The text of each message box Tick answered, in the order shown. Timeout messages include
        /// it, and tests assert on it.
        /// </summary>
        readonly List<string> messages = new List<string>();
        /// <summary>
        /// The Windows Forms timer runs Tick on the test thread, and only while that thread pumps
        /// messages, either in Until or inside a modal loop.
        /// </summary>
        readonly Timer timer = new Timer { Interval = 100 };
        /// <summary>
        /// A one-shot handler for the next modal form that is not a message box. Tick clears it
        /// before calling it, so a test waits for it to become null to know the dialog was reached.
        /// </summary>
        Action<Form> onDialog;
        /// <summary>The answer given to a message box, by its text.</summary>
        Func<string, DialogResult> resposta = texto => DialogResult.OK;
        /// <summary>
        /// An exception thrown by a dialog handler. The handler runs inside a modal loop, so Until
        /// rethrows the exception from there, and the test fails instead of hanging.
        /// </summary>
        Exception falha;
        /// <summary>
        /// The workspace under test. Abre replaces it when a test reopens the workspace for the
        /// same patient.
        /// </summary>
        frmCapturaBase form;

        public CaptureTests()
        {
            // Started before anything that can show a message box, so boxes raised during setup or
            // form load are answered.
            timer.Tick += Tick;
            timer.Start();
            // The Portuguese message and label texts that the tests compare against depend on this
            // language.
            DataBase.DataBase.strIdioma = "pt-BR";
            License.newLicense.SetNewLicense();
            // the version control (and the licence tables it creates), as Program.Main has it
            new DataBase.Controle().Selecionar(System.Diagnostics.FileVersionInfo.GetVersionInfo(typeof(EvviZa.frmPrincipal).Assembly.Location).FileVersion);
            clsGeneral.isLicenced = true;
            clsGeneral.App_NewVersion = General.eVersion.eMonoUser;
            // Configuration is read from the folder named by the "public" variable. Tests read the
            // same path again to check what was saved to disk.
            clsGeneral.dmConfig = new DMConfig(Environment.GetEnvironmentVariable("public"));
            // The connection string is kept in three parts. Part 1 appends the database file name
            // only when RootDB is not an alias. For example, RootDB "C:\d" gives
            // "Database=C:\d\imagem.fdb; DataSource=...".
            clsGeneral.strConnection[0] = "Database=" + clsGeneral.dmConfig.dmDataBase.RootDB;
            clsGeneral.strConnection[1] = clsGeneral.dmConfig.dmDataBase.RootDBisAlias() ? "; " : "\\imagem.fdb; ";
            clsGeneral.strConnection[2] = "DataSource=" + clsGeneral.dmConfig.dmDataBase.Server + ";Port=" + clsGeneral.dmConfig.dmDataBase.Port + ";" + clsGeneral.dmConfig.dmDataBase.ConnectionString;
            clsGeneral.dmConfig.dmApplication.App_Version = (int)General.eVersion.eMonoUser;
            // The data layer gets the same array object, so it connects with exactly the parts
            // built above.
            DataBase.DataBase.strConnection = clsGeneral.strConnection;
            // Clears any pedal press left set, so the form's joystick poll starts idle.
            AForge.Controls.Joystick.PressedButtons = 0;

            paciente = new DataBase.Paciente();
            // Eight hex digits of a new GUID keep the name distinct from patients of earlier runs.
            paciente.Nome = "Paciente Captura " + Guid.NewGuid().ToString("N").Substring(0, 8);
            paciente.Handle = "";
            paciente.Nascimento = paciente.Inicio_Tratamento = paciente.Data_de_Retorno = DateTime.Today;
            // Inserted before the form is built, because the form is opened with this patient's
            // ID.
            paciente.Inserir();

            Abre();
        }

        /// <summary>
        /// Opens the workspace for the patient and waits up to 20 s until it is enabled and no
        /// progress window is visible. If Show throws ObjectDisposedException, the form has closed
        /// during load, and the message boxes shown up to then go into the exception text.
        /// </summary>
        void Abre()
        {
            form = new frmCapturaBase(paciente.ID_Paciente);
            try { form.Show(); } catch (ObjectDisposedException) { throw new Exception("closed: " + string.Join(" | ", messages)); }
            Until(() => form.Enabled && !Application.OpenForms.OfType<frmProgress>().Any(f => f.Visible), 20000);
        }

        /// <summary>
        /// Runs after each test, even a failed one. It releases the pedal and answers any later
        /// dialog with Yes and any box with OK, so closing cannot stall on a prompt. It then
        /// deletes the patient's videos before the patient.
        /// </summary>
        public void Dispose()
        {
            AForge.Controls.Joystick.PressedButtons = 0;
            onDialog = f => f.DialogResult = DialogResult.Yes;
            resposta = texto => DialogResult.OK;
            form.Close();
            form.Dispose();
            // Disposed only after Close, since closing can show prompts that the timer still has
            // to answer.
            timer.Dispose();
            // Each video row found for the patient is deleted by its id_video.
            foreach (DataRowView row in new DataBase.Video().Selecionar(paciente.ID_Paciente, 0))
                new DataBase.Video { ID_Video = (int)row["id_video"] }.Deletar();
            paciente.Deletar();
        }

        void Tick(object sender, EventArgs e)
        {
            // Only the topmost modal form is answered (a dialog can open another).
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).Reverse().Take(1).ToList())
            {
                // The message box form is recognised by its class name, and its text is read from
                // the private msgbox_text field. The answer comes from resposta, given that text.
                if (f.GetType().Name == "MessageBoxForm")
                {
                    messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f));
                    f.DialogResult = resposta(messages.Last());
                }
                else if (onDialog != null)
                {
                    // Cleared before the call, so the handler runs only once, even when the timer
                    // fires again inside a modal loop the handler itself starts. A handler that
                    // throws stores the exception and cancels the dialog so the modal loop can
                    // end.
                    Action<Form> dialog = onDialog;
                    onDialog = null;
                    try { dialog(f); }
                    catch (Exception ex) { falha = ex; f.DialogResult = DialogResult.Cancel; }
                }
            }
        }

        /// <summary>
        /// Polls done every 20 ms and pumps messages in between, so the form, the devices and the
        /// timer keep running. It fails with the recorded message texts after ms milliseconds. It
        /// is also called from dialog handlers, where it runs nested in a modal loop.
        /// </summary>
        void Until(Func<bool> done, int ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done())
            {
                // The handler's exception is checked before the timeout, so the real cause is
                // reported rather than a timeout.
                if (falha != null) throw new Exception("dialog", falha);
                Assert.True(sw.ElapsedMilliseconds < ms, "timed out; messages: " + string.Join(" | ", messages));
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Pumps messages for ms milliseconds. The limit of ms + 1000 means this wait never hits
        /// its own timeout.
        /// </summary>
        void Wait(int ms) { Stopwatch sw = Stopwatch.StartNew(); Until(() => sw.ElapsedMilliseconds >= ms, ms + 1000); }

        /// <summary>
        /// Reads a field of the form by name, whether private or public. A wrong name makes
        /// GetField return null, and the call then throws NullReferenceException.
        /// </summary>
        T Campo<T>(string name) { return (T)typeof(frmCapturaBase).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form); }

        /// <summary>A left click on the title button's button as Mono delivers it: the press and release messages, from which
        /// the button raises its Click (with EventArgs.Empty under Mono).</summary>
        void Clica(string botao)
        {
            ClicaEm(Campo<ucTitleButton>(botao).btnButton, 5, 5);
        }

        /// <summary>
        /// Calls the control's WndProc directly, without the message queue. lParam packs y into the
        /// high word and x into the low word, so (5, 5) gives 0x00050005. wParam 1 on the press is
        /// the left-button flag.
        /// </summary>
        static void ClicaEm(Control c, int x, int y)
        {
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            wndProc.Invoke(c, new object[] { Message.Create(c.Handle, 0x201, (IntPtr)1, (IntPtr)(y << 16 | x)) });   // WM_LBUTTONDOWN
            wndProc.Invoke(c, new object[] { Message.Create(c.Handle, 0x202, IntPtr.Zero, (IntPtr)(y << 16 | x)) });   // WM_LBUTTONUP
        }

        /// <summary>Gives a press again, as a user would, while it did nothing: the pedal's poll (the stand-in joystick is
        /// always plugged in) can clear a press before a frame takes it. The wait is no multiple of the poll's 250 ms, so the
        /// next press does not fall at the same point of the poll.</summary>
        static void Repete(Action pressiona, Func<bool> feito)
        {
            // feito is checked before each press, so nothing is pressed when it already holds.
            // After five presses with no effect, the assertion fails.
            for (int vez = 0; !feito(); vez++)
            {
                Assert.True(vez < 5, "the press did nothing");
                pressiona();
                ProgramaEvviZa.Esperar(feito, 2100);
            }
        }

        /// <summary>Presses the button and holds it until done (or 2.5 s), then lets go.</summary>
        static void Segura(Button b, Func<bool> feito)
        {
            Raise(b, "OnMouseDown", MouseButtons.Left);
            ProgramaEvviZa.Esperar(feito, 2500);
            Raise(b, "OnMouseUp", MouseButtons.Left);
        }

        /// <summary>
        /// Finds the protected overload that takes MouseEventArgs and calls it with one click at
        /// (5, 5) for the given button. This raises the mouse event without going through window
        /// messages.
        /// </summary>
        static void Raise(Control c, string metodo, MouseButtons mb)
        {
            MethodInfo m = typeof(Control).GetMethod(metodo, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(MouseEventArgs) }, null);
            m.Invoke(c, new object[] { new MouseEventArgs(mb, 1, 5, 5, 0) });
        }

        /// <summary>
        /// Only thumbnails that hold a stored image count: a slot with no imagemBD or with
        /// ID_Imagem 0 is left out. The count therefore grows only once an image is saved.
        /// </summary>
        List<ucPhoto> Miniaturas { get { return Campo<FlowLayoutPanel>("flwPictures").Controls.OfType<ucPhoto>().Where(p => p.imagemBD != null && p.imagemBD.ID_Imagem > 0).ToList(); } }

        /// <summary>
        /// Queried afresh on each read, so each access sees the rows saved up to that moment.
        /// </summary>
        DataView Imagens { get { return new DataBase.ImagemBD().Selecionar(paciente.ID_Paciente, 0); } }

        /// <summary>
        /// Opens the camera tab, selects the named device and connects. It then waits up to 5 s
        /// until the player is running and has a frame.
        /// </summary>
        void Conecta(string camera)
        {
            Clica("btnCapturaCamera");
            ComboBox cmb = Campo<ComboBox>("cmbCamera");
            Assert.Contains("Stand-in Camera", cmb.Items.Cast<string>());
            cmb.SelectedItem = camera;
            Clica("btnConnect");
            AForge.Controls.VideoSourcePlayer player = Campo<AForge.Controls.VideoSourcePlayer>("videoSourcePlayer");
            Until(() => player.IsRunning && player.GetCurrentVideoFrame() != null, 5000);
            Assert.True(player.Left >= 0 && player.Top >= 0, "player cut off at " + player.Location);   // Mono shifted it by half the Padding
        }

        [Fact]
        public void Camera_btnCapture_congela_e_segurado_grava_a_imagem_com_miniatura()
        {
            Conecta("Stand-in Camera");
            Button b = Campo<ucTitleButton>("btnCapture").btnButton;
            PictureBox congelada = Campo<PictureBox>("pcbFreeze");
            Func<bool> gravada = () => Miniaturas.Count == 1;
            // A click freezes the picture (pcbFreeze shown), and a hold then saves it. The whole
            // click-and-hold is repeated until exactly one stored thumbnail appears.
            Repete(() => { Clica("btnCapture"); ProgramaEvviZa.Esperar(() => congelada.Visible, 1500); Segura(b, gravada); }, gravada);

            // The single saved row, its recorded source and the thumbnail must all refer to the
            // same image.
            Assert.Single(Imagens.Cast<DataRowView>());
            Assert.Contains("Origem=Stand-in Camera", (string)Imagens[0]["info"]);
            Assert.Equal(Miniaturas[0].imagemBD.ID_Imagem, (int)Imagens[0]["id_imagem"]);
            Assert.NotNull(Miniaturas[0].pcbImagem.Image);

            // click, click (freeze, unfreeze), then a hold more than five seconds later freezes the live frame
            Repete(() => Clica("btnCapture"), () => congelada.Visible);
            Repete(() => Clica("btnCapture"), () => !congelada.Visible);
            Wait(5300);
            Func<bool> pede = () => Campo<Label>("lblVideoInfo").Text == "Pressione outra vez para continuar...";
            // The hold is given again until the label asks for another press. Afterwards the
            // player is still running, so the freeze did not stop the camera.
            Repete(() => Segura(b, pede), pede);
            Assert.True(Campo<AForge.Controls.VideoSourcePlayer>("videoSourcePlayer").IsRunning);
        }

        /// <summary>Automatic mode from the camera screen, the stand-in camera started on the sequence "Boca toda".</summary>
        AForge.Controls.VideoSourcePlayer IniciaAutomatica()
        {
            // Opens the camera tab. The checks below rely on its default area and sequence, whose
            // four locations give the four slots asserted later.
            Clica("btnCapturaCamera");
            RadioButton automatico = Campo<RadioButton>("rdbAutomatico");
            // a demonstration copy: the licence (bit dentalcam_premium) keeps the automatic mode off
            Assert.False(automatico.Enabled);
            // the test begins behind that check, where a copy licensed with the bit has the mode on
            automatico.Checked = true;
            Assert.Equal("Intra-oral", Campo<ComboBox>("cmbArea").Text);
            Assert.Equal("Boca toda", Campo<ComboBox>("cmbSequencia").Text);
            Campo<ComboBox>("cmbCamera").SelectedItem = "Stand-in Camera";
            // The same button is clicked again at the end of the automatic test, after which the
            // player has stopped.
            Clica("btnLoadMode");
            AForge.Controls.VideoSourcePlayer player = Campo<AForge.Controls.VideoSourcePlayer>("videoSourcePlayer");
            Until(() => player.IsRunning && player.GetCurrentVideoFrame() != null, 5000);
            return player;
        }

        /// <summary>
        /// Press to freeze, hold to save, until the slot count reaches the given number. The pedal's poll (the stand-in
        /// joystick is always plugged in) can clear a press before a frame takes it: a press that did nothing is given
        /// again, as a user would, 1.6 s later (no multiple of the poll's 250 ms).
        /// </summary>
        void CapturaAte(int total)
        {
            // iFoto is read from the form on each pass. The loop ends once iFoto reaches total,
            // and it allows five tries per capture.
            Button b = Campo<ucTitleButton>("btnCapture").btnButton;
            for (int vez = 0; Campo<int>("iFoto") < total; vez++)
            {
                Assert.True(vez < 5 * total, "captures not saved");
                int antes = Campo<int>("iFoto");
                // Time of the last frozen frame. A change after the click shows the press froze a
                // frame. If there is no change within 1.6 s, the press is given again without a
                // hold.
                DateTime congelada = Campo<DateTime>("dtNewFrameCapture");
                Clica("btnCapture");
                if (!ProgramaEvviZa.Esperar(() => Campo<DateTime>("dtNewFrameCapture") != congelada, 1600)) continue;
                // Held until iFoto grows past its value before the click, which means this frozen
                // frame was saved.
                Segura(b, () => Campo<int>("iFoto") > antes);
            }
        }

        [Fact]
        public void Camera_automatica_preenche_a_sequencia_e_finaliza()
        {
            AForge.Controls.VideoSourcePlayer player = IniciaAutomatica();
            // one slot a location of the sequence, the first one's name on the tooth chart
            Assert.Equal(4, Campo<FlowLayoutPanel>("flwPictures").Controls.Count);
            Assert.Equal("Superior direito", Campo<ucPictureView>("pcvView").strLocalizacaoAtual);
            // a click inside the right edge of tooth 41's marker, drawn larger than 30 px at this view's scale, selects its slot
            ucPictureView vista = Campo<ucPictureView>("pcvView");
            double fatorX = Campo<double>("fatorX"), fatorY = Campo<double>("fatorY");
            Assert.True(fatorX > 1.1, "scale " + fatorX);
            Point dente = vista.Teeth[24].toothPosition;
            // Maps the marker to pcbView pixels: position times scale, plus image offset, plus one
            // icon width times scale, minus 1 px across and plus 2 px down. For example, X 100,
            // scale 1.2, offset 10 and icon 30 give (int)(120 + 10 + 36) - 1 = 165.
            ClicaEm(vista.pcbView, (int)(dente.X * fatorX + Campo<double>("imgOffsetX") + Campo<Size>("iconSize").Width * fatorX) - 1, (int)(dente.Y * fatorY + Campo<double>("imgOffsetY")) + 2);
            // The click has to select slot foto3 before any capture is made.
            Assert.True(((ucPhoto)Campo<FlowLayoutPanel>("flwPictures").Controls["foto3"]).isSelected);
            CapturaAte(4);
            // the closing message of either path that stores the last picture (with or without the period)
            Until(() => messages.Any(m => m.TrimEnd('.') == "Clique no botão Finalizar para encerrar"), 3000);

            // Finishing asks whether to open the layout screen. Answering Yes makes the layout
            // checks below possible.
            resposta = texto => DialogResult.Yes;   // "Deseja abrir a tela de Layout"
            Clica("btnLoadMode");

            Assert.False(player.IsRunning);
            DataRowView[] gravadas = Imagens.Cast<DataRowView>().OrderBy(r => (int)r["seq_controle_id"]).ToArray();
            // Each of the four locations holds exactly one saved image, with seq_controle_id
            // values 1 to 4.
            Assert.Equal(new[] { 1, 2, 3, 4 }, gravadas.Select(r => (int)r["seq_controle_id"]));
            Assert.All(gravadas, r => Assert.Contains("Captura Automática - Intra-oral/Boca toda", (string)r["info"]));
            // The stored thumbnails and the saved rows must hold the same image IDs, compared as
            // sorted lists.
            Assert.Equal(gravadas.Select(r => (int)r["id_imagem"]).OrderBy(n => n), Miniaturas.Select(m => m.imagemBD.ID_Imagem).OrderBy(n => n));
            // the sequence's layout, each image in the cell of its location (SEQ_CONTROLE.LAYOUT_ITEM_ID)
            Assert.Contains("Deseja abrir a tela de Layout", messages);
            // The layout is reached by reflection, as the Viewer property of the control held in
            // the form's Viewer field. Each of its cells maps Layout_Item_ID to ID_Imagem.
            object layout = Campo<Control>("Viewer").GetType().GetProperty("Viewer").GetValue(Campo<Control>("Viewer"));
            var celulas = ((System.Collections.IEnumerable)layout.GetType().GetProperty("AnnotationDataCollection").GetValue(layout)).Cast<object>()
                .ToDictionary(c => (int)c.GetType().GetProperty("Layout_Item_ID").GetValue(c), c => (int)c.GetType().GetProperty("ID_Imagem").GetValue(c));
            // The image with seq_controle_id k must sit in layout item k. For example, the row
            // with sequence 2 must be found in cell 2.
            Assert.Equal(gravadas.Select(r => (int)r["id_imagem"]), new[] { 1, 2, 3, 4 }.Select(item => celulas[item]));
        }

        [Fact]
        public void Camera_automatica_interrompida_e_retomada_pelo_cache()
        {
            IniciaAutomatica();
            // Two of the four locations are filled before the workspace is closed.
            CapturaAte(2);
            // closing the workspace asks whether to go on now (no) and whether to delete the cache (cancel: it stays)
            resposta = texto => texto.Contains("serão apagados") ? DialogResult.Cancel : DialogResult.No;
            form.Close();
            form.Dispose();

            resposta = texto => DialogResult.Yes;   // "Deseja continuar com a captura?"
            // Reopened for the same patient. The prompt about the interrupted capture is answered
            // Yes.
            Abre();

            Assert.Contains("Paciente possue processo de Captura interrompido.\r\nDeseja continuar com a captura?", messages);
            Assert.True(Campo<RadioButton>("rdbAutomatico").Checked);
            ucPhoto[] fotos = Campo<FlowLayoutPanel>("flwPictures").Controls.OfType<ucPhoto>().ToArray();
            // The first two slots get their pictures back from the cache, and the last two stay
            // empty.
            Assert.Equal(new[] { true, true, false, false }, fotos.Select(f => f.pcbImagem.Image != null));
        }

        [Fact]
        public void Camera_pedal_do_joystick_congela_e_no_segundo_toque_grava()
        {
            Conecta("Stand-in Camera");
            // The thread polls every 250 ms and each poll of a held pedal toggles the freeze: a press is one poll.
            AForge.Controls.Joystick.PressedButtons = AForge.Controls.Joystick.Buttons.Button2;
            // The default DateTime means no frame has been frozen yet. The wait ends at the first
            // freeze, and the pedal is then released.
            Until(() => Campo<DateTime>("dtNewFrameCapture") != new DateTime(1, 1, 1), 3000);
            AForge.Controls.Joystick.PressedButtons = 0;
            // The same gap of more than five seconds as in the button test, before the second
            // press.
            Wait(5300);
            AForge.Controls.Joystick.PressedButtons = AForge.Controls.Joystick.Buttons.Button2;
            Until(() => Miniaturas.Count == 1, 3000);
            AForge.Controls.Joystick.PressedButtons = 0;

            Assert.Single(Imagens.Cast<DataRowView>());
            // A pedal capture is recorded as a manual capture.
            Assert.Contains("Captura Manual", (string)Imagens[0]["info"]);
        }

        [Fact]
        public void Camera_sopro_grava_no_primeiro_toque_do_botao_direito()
        {
            Conecta("Stand-in Sopro Camera");
            // On this device a single right-button press saves at once, with no freeze click
            // before it.
            Raise(Campo<ucTitleButton>("btnCapture").btnButton, "OnMouseDown", MouseButtons.Right);
            Until(() => Miniaturas.Count == 1, 3000);

            Assert.Contains("Origem=Stand-in Sopro Camera", (string)Imagens[0]["info"]);
        }

        /// <summary>Records a two-second video with btnCapture: start, stop (freeze), store.</summary>
        void GravaVideo()
        {
            Clica("btnCapturaCamera");
            Campo<RadioButton>("rdbVideo").Checked = true;
            Conecta("Stand-in Camera");
            Clica("btnCapture");
            Wait(2000);
            Clica("btnCapture");
            Wait(300);
            Clica("btnCapture");
            // Done once a video control with a stored video appears in the picture panel.
            Until(() => Campo<FlowLayoutPanel>("flwPictures").Controls.OfType<ucVideo>().Any(v => v.video != null), 5000);
        }

        [Fact]
        public void Camera_video_gravado_pelo_btnCapture_vai_para_Video_fdb()
        {
            GravaVideo();

            DataView videos = new DataBase.Video().Selecionar(paciente.ID_Paciente, 0);
            Assert.Single(videos.Cast<DataRowView>());
            byte[] filme = (byte[])videos[0]["filme"];
            // The stored bytes must start with the ASCII text AFVS and be longer than 10000 bytes.
            Assert.Equal("AFVS", System.Text.Encoding.ASCII.GetString(filme, 0, 4));
            Assert.True(filme.Length > 10000);

            // closing during a recording asks; No keeps the window, and the next close asks again
            Clica("btnCapture");
            Until(() => Campo<Label>("lblVideoInfo").Text.StartsWith("Gravando"), 3000);
            resposta = texto => DialogResult.No;
            // No cancels the close, so the form stays visible. Yes lets it close, so the prompt is
            // counted twice, once for each attempt.
            form.Close();
            Assert.True(form.Visible);
            resposta = texto => DialogResult.Yes;
            form.Close();
            Assert.Equal(2, messages.Count(m => m.StartsWith("Video não salvo")));
            // After the close is accepted, the camera is no longer running.
            Assert.False(Campo<AForge.Controls.VideoSourcePlayer>("videoSourcePlayer").IsRunning);
        }

        /// <summary>
        /// The application's settings object is read through reflection from the form's assembly.
        /// Each access fetches Default again.
        /// </summary>
        static object Settings { get { return typeof(frmCapturaBase).Assembly.GetType("EvviZa.Properties.Settings").GetProperty("Default").GetValue(null); } }

        static void StartTwain(bool value) { Settings.GetType().GetProperty("StartTwain").SetValue(Settings, value); }

        /// <summary>
        /// Writes a 300 x 200 PNG to the temp folder, filled with a left-to-right grey gradient
        /// from 90 to 140, and returns its path. Each call uses a new file name.
        /// </summary>
        static string Exposicao()
        {
            string file = Path.Combine(Path.GetTempPath(), "CaptureTests_" + Guid.NewGuid().ToString("N") + ".png");
            using (Bitmap bmp = new Bitmap(300, 200))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, 0, 300, 200), Color.FromArgb(90, 90, 90), Color.FromArgb(140, 140, 140), 0f))
                    g.FillRectangle(brush, 0, 0, 300, 200);
                bmp.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            }
            return file;
        }

        [Fact]
        public void RaioX_sensor_Evo_entrega_a_exposicao_que_e_filtrada_e_gravada()
        {
            DMCaptura captura = clsGeneral.dmConfig.dmCaptura;
            // Saves the three capture settings and the SDK warning flag so finally can restore
            // them. The configuration object is shared by all the tests.
            var antes = Tuple.Create(captura.XRaySensor, captura.XRayFilterEnable, captura.AutoEqualize, Settings.GetType().GetProperty("ShowWarningSDK").GetValue(Settings));
            try
            {
                captura.XRaySensor = DMConfigBase.eXRaySensor.Evolution;
                captura.XRayFilterEnable = true;
                captura.AutoEqualize = true;
                StartTwain(false);
                Settings.GetType().GetProperty("ShowWarningSDK").SetValue(Settings, false);
                // The variable points at the generated file, and finally clears it so later tests
                // do not see it.
                Environment.SetEnvironmentVariable("XRAY_SENSOR_IMAGE", Exposicao());

                Clica("btnCapturaRaioX");
                Clica("btnTwainCapture");
                // Up to 20 s for the first stored thumbnail. The same button is then clicked a
                // second time.
                Until(() => Miniaturas.Count >= 1, 20000);
                Clica("btnTwainCapture");

                Assert.NotNull(Campo<EvoComm.ucXRayEvo>("XrayEvo"));
                string info = (string)Imagens[0]["info"];
                Assert.Contains("Origem = SDK Sensor Driver", info);
                Assert.Contains("AE=True", info);
                // The recorded size matches the 300 x 200 file, and the processed image read back
                // keeps that size.
                Assert.Contains("Imagem 300 x 200", info);
                DataBase.ImagemBD imagem = new DataBase.ImagemBD();
                Bitmap processada = (Bitmap)imagem.GetImagemBD(paciente.ID_Paciente, new List<int> { (int)Imagens[0]["id_imagem"] }, DataBase.ImagemBD.eImage.imgProcessada)[0];
                Assert.Equal(new Size(300, 200), processada.Size);

                // an exposure after a video recorded in the same workspace is stored too
                GravaVideo();
                Clica("btnCapturaRaioX");
                Environment.SetEnvironmentVariable("XRAY_SENSOR_IMAGE", Exposicao());
                Clica("btnTwainCapture");
                Until(() => Miniaturas.Count >= 2, 20000);
                // Both exposures are saved as rows, not only shown.
                Assert.Equal(2, Imagens.Count);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XRAY_SENSOR_IMAGE", null);
                captura.XRaySensor = antes.Item1; captura.XRayFilterEnable = antes.Item2; captura.AutoEqualize = antes.Item3;
                Settings.GetType().GetProperty("ShowWarningSDK").SetValue(Settings, antes.Item4);
            }
        }

        [Fact]
        public void Twain_SelectSource_e_StartScanning_gravam_a_imagem_do_scanner()
        {
            DMCaptura captura = clsGeneral.dmConfig.dmCaptura;
            DMConfigBase.eXRaySensor antes = captura.XRaySensor;
            try
            {
                captura.XRaySensor = DMConfigBase.eXRaySensor.Evolution;
                Clica("btnCapturaRaioX");
                // the sensor's control is made again on each SDK click, the previous one released; then the XDR sensor's
                Clica("btnSDK");
                EvoComm.ucXRayEvo evo = Campo<EvoComm.ucXRayEvo>("XrayEvo");
                Clica("btnSDK");
                Assert.True(evo.IsDisposed);
                captura.XRaySensor = DMConfigBase.eXRaySensor.XDR;
                Clica("btnSDK");
                FitComm.ucXRayFit fit = Campo<FitComm.ucXRayFit>("XrayFit");
                Assert.False(fit.IsDisposed);
                // choosing TWAIN releases the live sensor control, whichever it is
                Clica("btnTwainSelect");
                Assert.True(fit.IsDisposed);
                Assert.Equal("Twain Capture", Campo<Label>("lblTipoConexao").Text);
                Clica("btnTwainCapture");
                Until(() => Miniaturas.Count == 1, 10000);

                Assert.Contains("Origem=Twain - Stand-in Scanner", (string)Imagens[0]["info"]);
                // The scan leaves TwainTmp.tif in the temp folder.
                Assert.True(File.Exists(Path.GetTempPath() + "/TwainTmp.tif"));
            }
            finally
            {
                captura.XRaySensor = antes;
                // StartTwain is set back to false, the value the sensor test sets before it
                // clicks.
                StartTwain(false);
            }
        }

        [Fact]
        public void OpcoesRaioX_btnConfigXRay_grava_sensor_e_filtros_no_DMConfig()
        {
            DMCaptura captura = clsGeneral.dmConfig.dmCaptura;
            var antes = Tuple.Create(captura.XRaySensor, captura.Gamma, captura.XRayFilterEnable);
            try
            {
                captura.XRaySensor = DMConfigBase.eXRaySensor.EVO;
                Clica("btnCapturaRaioX");
                // Handler for the options dialog: pick the FIT sensor, enable the filter, set
                // gamma to 150, check the sample preview has an image, then confirm.
                onDialog = f =>
                {
                    frmXRayOptions op = (frmXRayOptions)f;
                    ((RadioButton)op.Controls.Find("rdbSensorFit", true)[0]).Checked = true;
                    ((CheckBox)op.Controls.Find("chbFilterEnable", true)[0]).Checked = true;
                    ((TrackBar)op.Controls.Find("trbGamma", true)[0]).Value = 150;
                    Assert.NotNull(((Panel)op.Controls.Find("pnlSample", true)[0]).BackgroundImage);
                    ((Button)op.Controls.Find("btnOK", true)[0]).PerformClick();
                };
                Clica("btnConfigXRay");
                // Waits until the handler has run and the options dialog has closed.
                Until(() => onDialog == null && !Application.OpenForms.OfType<frmXRayOptions>().Any(), 5000);

                // Read again from disk, so values changed only in memory would fail the checks.
                DMConfig gravado = new DMConfig(Environment.GetEnvironmentVariable("public"));
                // The radio button in the dialog decides the sensor, which replaces the EVO value
                // set before opening it.
                Assert.Equal(DMConfigBase.eXRaySensor.FIT, gravado.dmCaptura.XRaySensor);
                Assert.Equal(150, gravado.dmCaptura.Gamma);
                Assert.True(gravado.dmCaptura.XRayFilterEnable);
            }
            finally
            {
                captura.XRaySensor = antes.Item1; captura.Gamma = antes.Item2; captura.XRayFilterEnable = antes.Item3;
            }
        }

        [Fact]
        public void AssistenteSdk_le_os_niveis_do_SDKWizard_xml_e_grava_DMEvoComm()
        {
            DMEvoComm evo = clsGeneral.dmConfig.dmEvoComm;
            var antes = Tuple.Create(clsGeneral.dmConfig.dmCaptura.XRaySensor, evo.Gamma, evo.Brightness, evo.Contrast, evo.ApplyFilters);
            try
            {
                clsGeneral.dmConfig.dmCaptura.XRaySensor = DMConfigBase.eXRaySensor.EVO;
                Clica("btnCapturaRaioX");
                onDialog = f =>
                {
                    // The wizard opens inside this dialog's handler: a second timer answers it.
                    Timer segundo = new Timer { Interval = 200 };
                    segundo.Tick += (o, a) =>
                    {
                        frmSdkWizard wizard = Application.OpenForms.OfType<frmSdkWizard>().FirstOrDefault(w => w.Visible);
                        if (wizard == null) return;
                        segundo.Stop();
                        try
                        {
                            ((RadioButton)wizard.Controls.Find("rdbSensorEvo1", true)[0]).Checked = true;
                            ((CheckBox)wizard.Controls.Find("chkApplyFilters1", true)[0]).Checked = true;
                            // Enabled only when SDKWizard.xml was read (otherwise the wizard locks itself in manual mode).
                            Assert.True(((CheckBox)wizard.Controls.Find("chkCustomize", true)[0]).Enabled);
                            ((RadioButton)wizard.Controls.Find("rdbAC70", true)[0]).Checked = true;
                            ((RadioButton)wizard.Controls.Find("rdbLevel4", true)[0]).Checked = true;
                            Assert.Equal(120, ((TrackBar)wizard.Controls.Find("trbGamma1", true)[0]).Value);
                            ((Button)wizard.Controls.Find("btnOk1", true)[0]).PerformClick();
                        }
                        catch (Exception ex) { falha = ex; wizard.DialogResult = DialogResult.Cancel; }
                    };
                    segundo.Start();
                    // Ctrl+Shift+S, sent to the options dialog's OnKeyDown, opens the wizard, and
                    // this call returns only once the wizard has closed. The options dialog is
                    // then cancelled, so the values saved to disk come from the wizard alone.
                    typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { new KeyEventArgs(Keys.Control | Keys.Shift | Keys.S) });
                    segundo.Dispose();
                    ((Form)f).DialogResult = DialogResult.Cancel;
                };
                Clica("btnConfigXRay");
                Until(() => onDialog == null && !Application.OpenForms.OfType<frmXRayOptions>().Any(), 5000);

                DMConfig gravado = new DMConfig(Environment.GetEnvironmentVariable("public"));
                // Gamma 120 equals the trackbar value checked inside the wizard. Brightness and
                // contrast are expected to be 15 each.
                Assert.Equal(new[] { 120, 15, 15 }, new[] { gravado.dmEvoComm.Gamma, gravado.dmEvoComm.Brightness, gravado.dmEvoComm.Contrast });
                Assert.True(gravado.dmEvoComm.ApplyFilters);
            }
            finally
            {
                clsGeneral.dmConfig.dmCaptura.XRaySensor = antes.Item1;
                evo.Gamma = antes.Item2; evo.Brightness = antes.Item3; evo.Contrast = antes.Item4; evo.ApplyFilters = antes.Item5;
            }
        }

        [Fact]
        public void ConfigCamera_propriedades_do_driver_e_btnConfigCaptura_gravam_CAPTURA()
        {
            DMCaptura captura = clsGeneral.dmConfig.dmCaptura;
            var antes = Tuple.Create(captura.VideoWidth, captura.VideoHeight, captura.VideoQuality, captura.VideoFrameRate, captura.VideoDuration);
            try
            {
                Clica("btnCapturaCamera");
                Clica("btnConfig");
                // Handler for the camera settings dialog: pick "Pedal" in the joystick list, set
                // quality to 2, then confirm.
                onDialog = f =>
                {
                    ((ComboBox)f.Controls.Find("cmbJoystick", true)[0]).SelectedItem = "Pedal";
                    ((TrackBar)f.Controls.Find("tkbQuality", true)[0]).Value = 2;
                    ((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
                };
                // The capture tab is selected before its button is clicked.
                Campo<TabControl>("tbcConfigVideoCaptura").SelectedTab = Campo<TabPage>("tbpConfCaptura");
                Campo<Button>("btnConfigCaptura").PerformClick();
                Until(() => onDialog == null && !Application.OpenForms.OfType<frmCameraSettings>().Any(), 5000);

                DMConfig gravado = new DMConfig(Environment.GetEnvironmentVariable("public"));
                // After confirming with quality 2, the saved size, quality, frame rate and
                // duration must equal these five values.
                Assert.Equal(new[] { 640, 480, 500, 15, 20 }, new[] { gravado.dmCaptura.VideoWidth, gravado.dmCaptura.VideoHeight, gravado.dmCaptura.VideoQuality, gravado.dmCaptura.VideoFrameRate, gravado.dmCaptura.VideoDuration });
                // the joystick list offers the attached pedal as the preferred device
                Assert.Equal("Pedal", gravado.dmCaptura.PrefDevice);
            }
            finally
            {
                // PrefDevice is not saved at the start, so finally clears it to an empty string.
                captura.PrefDevice = "";
                captura.VideoWidth = antes.Item1; captura.VideoHeight = antes.Item2; captura.VideoQuality = antes.Item3; captura.VideoFrameRate = antes.Item4; captura.VideoDuration = antes.Item5;
            }
        }

        [Fact]
        public void Diagnostico_camera_em_tela_cheia_congela_no_clique()
        {
            Clica("btnCapturaCamera");
            // rdbDiagnostico needs licence bit 0x100, which a demonstration copy lacks: the test begins behind that check.
            Assert.False(Campo<RadioButton>("rdbDiagnostico").Enabled);
            Campo<RadioButton>("rdbDiagnostico").Checked = true;
            bool congelou = false;
            // Handler for the diagnosis window: wait for a live frame, click the window, wait for
            // the frozen image to replace the viewer, record whether that image was drawn, then
            // close the window.
            onDialog = f =>
            {
                CamViewer viewer = (CamViewer)f.Controls["camViewerDiag"];
                Until(() => viewer.Visible && viewer.videoSourcePlayer.GetCurrentVideoFrame() != null, 5000);
                typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                Until(() => f.Controls["imgFreeze"].Visible && !viewer.Visible, 3000);
                congelou = ((PictureBox)f.Controls["imgFreeze"]).BackgroundImage != null;
                f.Close();
            };
            Clica("btnConnect");
            // Done once the handler has run and no window titled "Diagnostico" is open.
            Until(() => onDialog == null && !Application.OpenForms.OfType<Form>().Any(f => f.Text == "Diagnostico"), 10000);

            Assert.True(congelou);
            // After the diagnosis window closes, the radio button's Tag holds 1.
            Assert.Equal(1, (int)Campo<RadioButton>("rdbDiagnostico").Tag);
        }
    }
}
