/*
 * Checks NorbeNex's settings file, licence encryption, version flags, computer id, image wrapper
 * and language choice against a temporary folder made for each test instance and deleted in
 * Dispose. The settings tests change values only through DMConfig's properties and then build a
 * second DMConfig on the same folder, so whatever the reread shows must have been written to disk
 * by the first instance. The language test redirects the "public" environment variable to that
 * folder and restores it afterwards, together with the thread's UI culture.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NorbeNex;
using Xunit;

namespace Tests
{
    /// <summary>
    /// NorbeNex: the settings file every program reads at start, the licence cryptography, the
    /// licence versions, the computer id and the language choice.
    /// </summary>
    public class NorbeNexTests : IDisposable
    {
        /// <summary>
        /// "nbx" plus the first eight hex digits of a new GUID, so two test instances never share a
        /// settings file.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "nbx" + Guid.NewGuid().ToString("N").Substring(0, 8));

        public NorbeNexTests() { Directory.CreateDirectory(folder); }

        /// <summary>
        /// Failures to delete are swallowed, so a file still held open cannot fail a test that has
        /// already passed.
        /// </summary>
        public void Dispose() { try { Directory.Delete(folder, true); } catch { } }

        /// <summary>
        /// DMConfig(folder) keeps its file in an EvviZa subfolder, which is where the existence
        /// check looks.
        /// </summary>
        string ConfigFile { get { return Path.Combine(folder, "EvviZa", "DMConfig.xml"); } }

        [Fact]
        public void DMConfig_CreatesTheFileWithDefaults_AndAReloadKeepsTheDataBaseSection()
        {
            // A new folder has no file yet, so isNew is true and the defaults are written out.
            DMConfig config = new DMConfig(folder);
            Assert.True(config.isNew);
            Assert.True(File.Exists(ConfigFile));
            Assert.Equal("localhost", config.dmDataBase.Server);
            Assert.Equal(3050, config.dmDataBase.Port);
            Assert.Equal(Constants.DBAliasDefault, config.dmDataBase.RootDB);
            // The default RootDB is an alias; the plain path "C:\\Dados" set below is not, as the
            // reread shows.
            Assert.True(config.dmDataBase.RootDBisAlias());
            // Every sensor section starts at the defaults of GetDefaultValues.
            Assert.True(config.dmEvoComm.isDefaultValues());
            Assert.True(config.dmFitComm.isDefaultValues());
            Assert.True(config.dmHamaComm.isDefaultValues());
            Assert.True(config.dmHamaComm.Enabled && config.dmFitComm.Enabled);

            // There is no save call: each setter has to write the file for the new DMConfig at 166
            // to see these values.
            config.dmDataBase.Server = "servidor1";
            config.dmDataBase.Port = 3051;
            config.dmDataBase.RootDB = "C:\\Dados";
            config.dmFitComm.Gamma = 150;

            DMConfig reread = new DMConfig(folder);
            Assert.False(reread.isNew);
            Assert.Equal("servidor1", reread.dmDataBase.Server);
            Assert.Equal(3051, reread.dmDataBase.Port);
            Assert.Equal("C:\\Dados", reread.dmDataBase.RootDB);
            Assert.False(reread.dmDataBase.RootDBisAlias());
            Assert.Equal(150, reread.dmFitComm.Gamma);
            Assert.False(reread.dmFitComm.isDefaultValues());
            // ConnectionString is never set, so it must come back as the default that was written.
            Assert.Equal(config.dmDataBase.ConnectionString, reread.dmDataBase.ConnectionString);
        }

        [Fact]
        public void DMConfig_ABrokenFileIsReplacedByTheBackupOfTheLastSave()
        {
            DMConfig config = new DMConfig(folder);
            config.dmDataBase.Server = "servidor1";
            config.dmDataBase.Port = 3052;   // this save keeps the file with servidor1 as backup
            // A document cut off mid-tag cannot be parsed, so the next load has to fall back to
            // the backup, which still holds servidor1.
            File.WriteAllText(ConfigFile, "<DMConfig><APPLI");

            DMConfig reread = new DMConfig(folder);
            Assert.False(reread.isNew);
            Assert.Equal("servidor1", reread.dmDataBase.Server);
        }

        [Fact]
        public void General_LicenceDataDecryptsOnlyWithItsKeyAndSalt()
        {
            // Each GenerateSalt call gives a new salt, so decrypting with a second one (196) must
            // give "" instead of the text.
            byte[] aux = General.GenerateSalt();
            string dump = General.Encrypt("10;17;Clinica;20300101;", "<LICENSE_SALT>", aux);
            Assert.Equal("10;17;Clinica;20300101;", General.Decrypt(dump, "<LICENSE_SALT>", aux));
            Assert.Equal("", General.Decrypt(dump, "<LICENSE_SALT>", General.GenerateSalt()));
            // A made-up key typed into Registro decrypts to nothing.
            Assert.Equal("", General.Decrypt("ABCD-1234", "<TRANSFER_KEY_PREFIX>1234"));

            // The version-control values and the computer id need the same text for the same input.
            string versao = General.EncryptImg("1.0.0.0", "CtlVersao");
            // Unlike Encrypt with a fresh salt, EncryptImg must give the same text for the same
            // input, so stored values can be compared.
            Assert.Equal(versao, General.EncryptImg("1.0.0.0", "CtlVersao"));
            Assert.Equal("1.0.0.0", General.DecryptImg(versao, "CtlVersao"));
        }

        [Fact]
        public void EVersion_AgreesWithTheRawValuesTheProgramsTest()
        {
            DMConfig config = new DMConfig(folder);
            config.dmApplication.isDICOMPrint = true;             // DMApplication writes App_Version 4
            Assert.Equal((int)General.eVersion.DICOMPrint, config.dmApplication.App_Version);
            config.dmApplication.App_Version = 16;                 // the old DICOM print value
            Assert.Equal(General.eVersion.DicomPrint, (General.eVersion)config.dmApplication.App_Version);

            // 0x100 is one of the three bits in the 0x111 mask checked below.
            Assert.Equal(0x100, (int)General.eVersion.dentalcam_premium);
            Assert.Equal(8, (int)General.eVersion.Limited);        // App_Version & 8: consultation only
            Assert.Equal(General.eVersion.None, General.eVersion.Desativado);
            // Registro activates one licence of the 0x111 group per computer; both models belong to it.
            foreach (General.eVersion model in new[] { General.eVersion.Model30Node, General.eVersion.Model141Node })
            {
                // Each model shares at least one bit with 0x111 and also carries the Licensed
                // flag.
                Assert.NotEqual(0, (int)model & 0x111);
                Assert.True((model & General.eVersion.Licensed) != 0);
            }
            // The single-user version has none of those bits, so it falls outside that group.
            Assert.Equal(0, (int)General.eVersion.eMonoUser & 0x111);
        }

        [Fact]
        public void HardCheck_GivesTheSameIdEachTimeFromThisMachine()
        {
            // Eight groups of four upper-case hex digits joined by hyphens.
            string id = HardCheck.Value(1);
            Assert.Matches("^([0-9A-F]{4}-){7}[0-9A-F]{4}$", id);
            // Clearing the private static cache forces a new computation, so equal ids show the
            // value comes from the machine and not only from the cache.
            FieldInfo cache = typeof(HardCheck).GetField("fingerPrint", BindingFlags.Static | BindingFlags.NonPublic);
            cache.SetValue(null, "");
            Assert.Equal(id, HardCheck.Value(1));

            // Reads the Linux CPU description; the vendor is the text after the colon on the
            // vendor_id line.
            string cpu = File.ReadAllLines("/proc/cpuinfo").First(l => l.StartsWith("vendor_id")).Split(':')[1].Trim();
            Assert.Equal(cpu, HardCheck.GetCPUManufacturer());
            Assert.Equal(Environment.MachineName, HardCheck.GetComputerName());
        }

        [Fact]
        public void BitmapEx_ReadsAStreamAlreadyReadOnce_AndSavesResized()
        {
            MemoryStream stream = new MemoryStream();
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(40, 20))
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            stream.Position = 0;
            // This read leaves the stream's position at its end, and BitmapEx still has to read
            // the whole image from it.
            System.Drawing.Image.FromStream(stream);    // ImagemBD reads the same stream first

            // With Mark "f1Sensor", GetDevice returns "Sensor", the text after the two-character
            // prefix.
            BitmapEx image = new BitmapEx(stream) { Mark = "f1Sensor" };
            Assert.Equal(40, image.Width);
            Assert.Equal("Sensor", image.GetDevice());
            MemoryStream saved = new MemoryStream();
            // Saving as ".png" to 20 by 10 gives exactly that size on reading back.
            image.Save(saved, ".png", 20, 10);
            saved.Position = 0;
            Assert.Equal(new System.Drawing.Size(20, 10), System.Drawing.Image.FromStream(saved).Size);
        }

        [Fact]
        public void SelectLanguage_AsksOnce_ThenUsesTheSavedCulture()
        {
            string saved = Environment.GetEnvironmentVariable("public");
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            // Pointing "public" at the temporary folder makes SelectLanguage start without saved
            // settings.
            Environment.SetEnvironmentVariable("public", folder);
            try
            {
                // No settings yet: the list is shown; the user picks "es".
                using (SelectLanguage form = new SelectLanguage())
                {
                    // Picking "es" and setting DialogResult closes the modal dialog, so
                    // LoadSettingsAndShow returns.
                    form.Shown += (s, e) => { form.lstCultures.SelectedItem = "es"; form.DialogResult = DialogResult.OK; };
                    form.LoadSettingsAndShow();
                    Assert.Equal("es", form.lstCultures.SelectedItem);
                }
                Assert.Equal("es", Thread.CurrentThread.CurrentUICulture.Name);
                // Loading the settings again (as SetNewLicense does) keeps the choice.
                Assert.Equal("es", new DMConfig(folder).dmApplication.Language);

                // Reset first, so the check at 287 proves the culture was applied again from the
                // saved choice.
                Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
                using (SelectLanguage form = new SelectLanguage())
                {
                    bool shown = false;
                    // If the list were shown, it closes at once so the test cannot hang; the flag
                    // then fails the assertion.
                    form.Shown += (s, e) => { shown = true; form.Close(); };
                    form.LoadSettingsAndShow();
                    Assert.False(shown);
                    Assert.Equal("es", form.lstCultures.SelectedItem);
                }
                Assert.Equal("es", Thread.CurrentThread.CurrentUICulture.Name);
            }
            finally
            {
                Environment.SetEnvironmentVariable("public", saved);
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }
    }
}
