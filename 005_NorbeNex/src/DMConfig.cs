/*
 * Loads, creates and saves an XML configuration held in one XmlDocument, which is handed to eleven
 * section objects. The constructor first ensures a hidden EvviZa folder under the given path. If
 * it has to create that folder, it copies over files from the same-named folder in
 * ApplicationData, which is then renamed to EvviZa_bk. CheckFile0 deletes an empty or unparsable
 * DMConfig.xml and restores it from DMConfig.bkp when possible. The sections are then built from
 * the loaded file or from a fresh DMConfig root, and the document is saved. After that, any
 * section's DataChanged event triggers another full save, and each save first copies the current
 * file to DMConfig.bkp.
 */
using System;
using System.Xml;
using System.IO;

namespace NorbeNex
{
    public class DMConfig
    {
        /// <summary>
        /// The single document every section is built from; each save writes it out whole.
        /// </summary>
        XmlDocument xmlDoc = new XmlDocument();
        XmlNode rootNode;
        DMConfigBase _dmConfigBase = new DMConfigBase();
        DMApplication _dmApplication;
        DMDataBase _dmDataBase;
        DMCaptura _dmCaptura;
        DMDicomPrint _dmDicomPrint;
        DMWinPrint _dmWinPrint;
        DMLayout _dmLayout;
        DMTwain _dmTwain;
        DMEvoComm _dmEvoComm;
        DMFitComm _dmFitComm;
        DMHamaComm _dmHamaComm;
        DMImageProcess _dmImageProcess;
        /// <summary>
        /// Full path of DMConfig.xml once the constructor has run; the constructor parameter of the
        /// same name shadows it until then.
        /// </summary>
        string strPath = "";
        /// <summary>
        /// True when no usable config file existed and a new document was started.
        /// </summary>
        bool _isNew = true;
        string strFolder = "";

        /// <summary>
        /// strPath here is the base directory, e.g. C:\Data; the config ends up at
        /// C:\Data\EvviZa\DMConfig.xml.
        /// </summary>
        public DMConfig(string strPath)
        {
            strFolder = "\\EvviZa";

            // Files are migrated only when the EvviZa folder is first created, so an existing
            // folder is never overwritten.
            if (!Directory.Exists(strPath + strFolder))
            {
                Directory.CreateDirectory(strPath + strFolder);
                DirectoryInfo di = new DirectoryInfo(strPath + strFolder);
                di.Attributes = di.Attributes | FileAttributes.Hidden;
                if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + strFolder))
                {
                    var source = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + strFolder);
                    FileInfo[] files = source.GetFiles();
                    foreach (var fileInfo in files)
                    {
                        try
                        {
                            // Copy without overwrite into the freshly created folder; a file that
                            // fails to copy is skipped and the rest continue.
                            File.Copy(fileInfo.FullName, strPath + strFolder + "\\" + fileInfo.Name);
                        }
                        catch { }
                    }
                    RenameAppData();
                }
            }
            else if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + strFolder))
                RenameAppData();

            strPath = strPath + strFolder + "\\";

            strPath += "DMConfig.xml";

            this.strPath = strPath;

            // Repairs or removes a bad file before the existence check below decides between
            // loading and creating.
            CheckFile0(strPath);

            if (File.Exists(strPath))
            {
                // Reparses from disk, replacing whatever CheckFile0 left in xmlDoc.
                xmlDoc.LoadXml(File.ReadAllText(strPath));
                _dmApplication = new DMApplication(xmlDoc, strPath);
                // DMDataBase needs dmApplication.RootDir, so DMApplication must be constructed
                // first.
                _dmDataBase = new DMDataBase(xmlDoc, dmApplication.RootDir);
                _dmCaptura = new DMCaptura(xmlDoc);
                _dmDicomPrint = new DMDicomPrint(xmlDoc);
                _dmWinPrint = new DMWinPrint(xmlDoc);
                _dmLayout = new DMLayout(xmlDoc);
                _dmTwain = new DMTwain(xmlDoc);
                _dmEvoComm = new DMEvoComm(xmlDoc);
                _dmFitComm = new DMFitComm(xmlDoc);
                _dmImageProcess = new DMImageProcess(xmlDoc);
                _dmHamaComm = new DMHamaComm(xmlDoc);
                isNew = false;
            }

            // A separate check rather than else: after a successful load the file still exists, so
            // this block is skipped.
            if (!File.Exists(strPath))
            {
                rootNode = xmlDoc.CreateElement("DMConfig");
                xmlDoc.AppendChild(rootNode);
                _dmApplication = new DMApplication(xmlDoc, strPath);
                _dmDataBase = new DMDataBase(xmlDoc, dmApplication.RootDir);
                _dmCaptura = new DMCaptura(xmlDoc);
                _dmDicomPrint = new DMDicomPrint(xmlDoc);
                _dmWinPrint = new DMWinPrint(xmlDoc);
                _dmLayout = new DMLayout(xmlDoc);
                _dmTwain = new DMTwain(xmlDoc);
                _dmImageProcess = new DMImageProcess(xmlDoc);
                _dmEvoComm = new DMEvoComm(xmlDoc);
                _dmFitComm = new DMFitComm(xmlDoc);
                _dmHamaComm = new DMHamaComm(xmlDoc);
                isNew = true;
            }

            // Saved on every start, whether loaded or new, which also refreshes DMConfig.bkp from
            // the file just read.
            SaveXML(strPath);

            // Subscribed after the initial save, so constructing the sections does not trigger
            // extra saves.
            dmApplication.DataChanged += new EventHandler(DataChangedDM);
            dmDataBase.DataChanged += new EventHandler(DataChangedDM);
            dmCaptura.DataChanged += new EventHandler(DataChangedDM);
            dmDicomPrint.DataChanged += new EventHandler(DataChangedDM);
            dmWinPrint.DataChanged += new EventHandler(DataChangedDM);
            dmLayout.DataChanged += new EventHandler(DataChangedDM);
            dmTwain.DataChanged += new EventHandler(DataChangedDM);
            dmImageProcess.DataChanged += new EventHandler(DataChangedDM);
            dmEvoComm.DataChanged += new EventHandler(DataChangedDM);
            dmFitComm.DataChanged += new EventHandler(DataChangedDM);
            dmHamaComm.DataChanged += new EventHandler(DataChangedDM);
        }

        /// <summary>
        /// Deletes any earlier EvviZa_bk and moves EvviZa in ApplicationData to it; any error is
        /// swallowed and the folder stays, so the next start tries again.
        /// </summary>
        private void RenameAppData()
        {
            try
            {
                if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\EvviZa_bk"))
                    Directory.Delete(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\EvviZa_bk", true);
                Directory.Move(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\EvviZa",
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\EvviZa_bk");
            }
            catch { }
        }

        /// <summary>
        /// Every change from any section rewrites the whole file; a failed save is not reported.
        /// </summary>
        void DataChangedDM(object sender, EventArgs e)
        {
            SaveXML(strPath);
        }

        /// <summary>
        /// Passes the shared document by reference to each section in turn, with application first
        /// because the database section needs its RootDir.
        /// </summary>
        private void CreateXML()
        {
            dmApplication.CreateXML(ref xmlDoc, strPath);
            dmDataBase.CreateXML(ref xmlDoc, dmApplication.RootDir);
            dmCaptura.CreateXML(ref xmlDoc);
            dmDicomPrint.CreateXML(ref xmlDoc);
            dmWinPrint.CreateXML(ref xmlDoc);
            dmLayout.CreateXML(ref xmlDoc);
            dmTwain.CreateXML(ref xmlDoc);
            dmImageProcess.CreateXML(ref xmlDoc);
            dmEvoComm.CreateXML(ref xmlDoc);
            dmFitComm.CreateXML(ref xmlDoc);
            dmHamaComm.CreateXML(ref xmlDoc);
        }

        public DMApplication dmApplication
        {
            get { return _dmApplication; }
        }

        public DMDataBase dmDataBase
        {
            get { return _dmDataBase; }
        }

        public DMCaptura dmCaptura
        {
            get { return _dmCaptura; }
        }

        public DMDicomPrint dmDicomPrint
        {
            get { return _dmDicomPrint; }
        }

        public DMWinPrint dmWinPrint
        {
            get { return _dmWinPrint; }
        }

        public DMLayout dmLayout
        {
            get { return _dmLayout; }
        }

        public DMTwain dmTwain
        {
            get { return _dmTwain; }
        }

        public DMImageProcess dmImageProcess
        {
            get { return _dmImageProcess; }
        }

        public DMEvoComm dmEvoComm
        {
            get { return _dmEvoComm; }
        }

        public DMFitComm dmFitComm
        {
            get { return _dmFitComm; }
        }

        public DMHamaComm dmHamaComm
        {
            get { return _dmHamaComm; }
        }

        public string folder
        {
            // Directory holding the config file, e.g. C:\Data\EvviZa.
            get { return Path.GetDirectoryName(strPath); }
        }
        /// <summary>
        /// Returns true when the document was written and false if xmlDoc.Save threw.
        /// </summary>
        private bool SaveXML(string strFile)
        {
            bool ret = true;

            try
            {
                try
                {

                    // The current file is copied to DMConfig.bkp before it is overwritten, so
                    // the last good version survives a save that breaks partway. If the copy
                    // fails, the save still goes ahead.
                    File.Copy(strFile, Path.GetDirectoryName(strFile) + "\\DMConfig.bkp", true);
                }
                catch { }
                xmlDoc.Save(strFile);
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Leaves the main file either parseable, missing, or replaced by a parseable non-empty
        /// backup; all errors are swallowed.
        /// </summary>
        private void CheckFile0(string strFile)
        {
            try
            {
                if (File.Exists(strFile))
                {
                    // A zero-length file is treated as damaged and removed.
                    if (new FileInfo(strFile).Length <= 0)
                        File.Delete(strFile);
                    try
                    {
                        // A trial parse; a file that is not well-formed XML is deleted.
                        xmlDoc.LoadXml(File.ReadAllText(strPath));
                    }
                    catch
                    {
                        File.Delete(strFile);
                    }
                }


                // The backup is checked on every start, not only when the main file is bad.
                if (File.Exists(Path.GetDirectoryName(strFile) + "\\DMConfig.bkp"))
                {
                    try
                    {
                        // An unparsable backup is deleted so it can never be restored.
                        xmlDoc.LoadXml(File.ReadAllText(Path.GetDirectoryName(strFile) + "\\DMConfig.bkp"));
                    }
                    catch
                    {
                        File.Delete(Path.GetDirectoryName(strFile) + "\\DMConfig.bkp");
                    }

                    // An empty backup is removed; otherwise, if the main file was missing or has
                    // just been deleted, the backup is copied into its place.
                    if (new FileInfo(Path.GetDirectoryName(strFile) + "\\DMConfig.bkp").Length <= 0)
                        File.Delete(Path.GetDirectoryName(strFile) + "\\DMConfig.bkp");
                    else if (!File.Exists(strFile))
                        File.Copy(Path.GetDirectoryName(strFile) + "\\DMConfig.bkp", strFile, true);

                }
            }
            catch { }

        }

        public bool isNew
        {
            get
            {
                return _isNew;
            }
            set
            {
                _isNew = value;
            }
        }
    }
}
