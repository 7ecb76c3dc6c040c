using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using MultiLang;

namespace NorbeNex
{
    /// <summary>
    /// Funções gerais usadas por todos os módulos: versões de licença, criptografia, caixa de
    /// entrada e conversões de imagem.
    /// </summary>
    public static class General
    {
        /// <summary>
        /// Versões (flags) da licença, gravadas em Licenca.versao e em APPLICATION/App_Version.
        /// Nomes que querem dizer a mesma coisa têm o mesmo valor.
        /// </summary>
        [Flags]
        public enum eVersion
        {
            // Sem licença / computador não ativado
            None = 0,
            none = None,
            no_app = None,
            Desativado = None,
            version_Empty = None,
            Licensed = 0x1,
            Versao_Wpf = 0x2,
            // DMApplication.isDICOMPrint grava App_Version = 4
            DICOMPrint = 0x4,
            DicomPrint = DICOMPrint,
            // Versão de consulta: cadastros, captura, edição e exclusão desabilitados
            Start = 0x8,
            Limited = Start,
            cadastroMedico = Start,
            NewRCD = Start,
            LI_2_0 = Start,
            Model30Node = 0x11,
            // Demonstração (usuário único)
            Demo = 0x20,
            eMonoUser = Demo,
            Versao_Expirada = 0x40,
            Ultimate = 0x80,
            dentalcam_premium = 0x100,
            Model141Node = 0x101
        }

        /// <summary>
        /// Modo de visualização Tablet (WPF), escolhido em frmPrincipal.
        /// </summary>
        public static bool TabletView { get; set; }

        #region Criptografia
        /// <summary>
        /// AES-128; chave e IV derivados (Rfc2898) da senha e do salt.
        /// </summary>
        public static string Encrypt(string text, string password, byte[] salt)
        {
            try
            {
                using (var aes = new AesManaged())
                {
                    var deriveBytes = new Rfc2898DeriveBytes(password, salt);
                    aes.Key = deriveBytes.GetBytes(16);
                    aes.IV = aes.Key;
                    using (var memoryStream = new MemoryStream())
                    {
                        using (var cryptoStream = new CryptoStream(memoryStream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            var plainBytes = Encoding.UTF8.GetBytes(text);
                            cryptoStream.Write(plainBytes, 0, plainBytes.Length);
                            cryptoStream.FlushFinalBlock();
                        }
                        return Convert.ToBase64String(memoryStream.ToArray());
                    }
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Inverso de Encrypt. Texto inválido ou chave errada devolvem string vazia.
        /// </summary>
        public static string Decrypt(string text, string password, byte[] salt)
        {
            try
            {
                using (var aes = new AesManaged())
                {
                    var deriveBytes = new Rfc2898DeriveBytes(password, salt);
                    aes.Key = deriveBytes.GetBytes(16);
                    aes.IV = aes.Key;
                    using (var memoryStream = new MemoryStream())
                    {
                        using (var cryptoStream = new CryptoStream(memoryStream, aes.CreateDecryptor(), CryptoStreamMode.Write))
                        {
                            var cryptBytes = Convert.FromBase64String(text);
                            cryptoStream.Write(cryptBytes, 0, cryptBytes.Length);
                            cryptoStream.FlushFinalBlock();
                        }
                        var plainBytes = memoryStream.ToArray();
                        return Encoding.UTF8.GetString(plainBytes, 0, plainBytes.Length);
                    }
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Salt aleatório gravado junto do dado criptografado (coluna aux).
        /// </summary>
        public static byte[] GenerateSalt()
        {
            byte[] salt = new byte[16];
            using (var rng = new RNGCryptoServiceProvider())
                rng.GetBytes(salt);
            return salt;
        }

        /// <summary>
        /// Decrypt de 004 Program.cs: chave fixa, salt dado como texto.
        /// </summary>
        public static string Decrypt(string text, string salt)
        {
            return Decrypt(text, "KEY_PLACEHOLDER", Encoding.UTF8.GetBytes(salt));
        }

        /// <summary>
        /// Criptografia dos dados de controle de versão e do hash do computador (a chave do
        /// Decrypt de 004 frmPrincipal.cs). O resultado é sempre o mesmo para o mesmo texto e salt.
        /// </summary>
        public static string EncryptImg(string text, string salt)
        {
            return Encrypt(text, "<DECRYPT_KEY_PLACEHOLDER>", Encoding.UTF8.GetBytes(salt));
        }

        public static string DecryptImg(string text, string salt)
        {
            return Decrypt(text, "<DECRYPT_KEY_PLACEHOLDER>", Encoding.UTF8.GetBytes(salt));
        }
        #endregion

        /// <summary>
        /// Caixa de entrada de texto (a de frmCapturaBase), com opção de senha.
        /// </summary>
        public static DialogResult InputBox(string title, string promptText, ref string value, bool password)
        {
            Form form = new Form();
            Label label = new Label();
            TextBox textBox = new TextBox();
            Button buttonOk = new Button();
            Button buttonCancel = new Button();

            form.Text = title;
            label.Text = promptText;
            textBox.Text = value;
            textBox.UseSystemPasswordChar = password;
            buttonOk.Text = "OK";
            buttonCancel.Text = ml.ml_string(8, "Cancelar");
            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;

            label.SetBounds(9, 20, 372, 13);
            textBox.SetBounds(12, 36, 372, 20);
            buttonOk.SetBounds(228, 72, 75, 23);
            buttonCancel.SetBounds(309, 72, 75, 23);

            label.AutoSize = true;
            textBox.Anchor = textBox.Anchor | AnchorStyles.Right;
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            form.ClientSize = new Size(396, 107);
            form.Controls.AddRange(new Control[] { label, textBox, buttonOk, buttonCancel });
            form.ClientSize = new Size(Math.Max(300, label.Right + 10), form.ClientSize.Height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.AcceptButton = buttonOk;
            form.CancelButton = buttonCancel;

            DialogResult dialogResult = form.ShowDialog();
            value = textBox.Text;
            return dialogResult;
        }

        /// <summary>
        /// Trecho de s a partir de start com até len caracteres (menos se s for mais curto).
        /// </summary>
        public static string GetString(string s, int start, int len)
        {
            if (s == null || start >= s.Length) return string.Empty;
            return s.Substring(start, Math.Min(len, s.Length - start));
        }

        /// <summary>
        /// Sensor cuja biblioteca está instalada junto ao programa (LibEvo, LibFit); xRayNone se
        /// nenhuma.
        /// </summary>
        public static DMConfigBase.eXRaySensor GetDefaultSensor()
        {
            if (Directory.Exists(Path.Combine(Application.StartupPath, "LibEvo"))) return DMConfigBase.eXRaySensor.xRayEvo;
            if (Directory.Exists(Path.Combine(Application.StartupPath, "LibFit"))) return DMConfigBase.eXRaySensor.xRayFit;
            return DMConfigBase.eXRaySensor.xRayNone;
        }

        #region WPF
        /// <summary>
        /// Converte uma imagem GDI+ em ImageSource do WPF (via PNG em memória).
        /// </summary>
        public static System.Windows.Media.ImageSource ImageToImageSource(Image image)
        {
            var bitmap = new System.Windows.Media.Imaging.BitmapImage();
            var ms = new MemoryStream();
            image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            ms.Position = 0;
            bitmap.BeginInit();
            bitmap.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
            bitmap.StreamSource = ms;
            bitmap.EndInit();
            bitmap.Freeze();
            return bitmap;
        }

        /// <summary>
        /// Converte um BitmapSource do WPF em Bitmap GDI+ (via PNG em memória).
        /// </summary>
        public static Bitmap ConvertToBitmap2(System.Windows.Media.Imaging.BitmapSource source)
        {
            using (var ms = new MemoryStream())
            {
                var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
                encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(source));
                encoder.Save(ms);
                ms.Position = 0;
                return new Bitmap(new Bitmap(ms));
            }
        }
        #endregion
    }
}
