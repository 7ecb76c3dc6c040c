/*
 * Works out which edition flags this installation is licensed for and keeps license details in
 * static fields. SetNewLicense runs first: it sets DataBase.DataBase.strConnection from the
 * configuration and fills ComputerID, which GetTipoLicenca otherwise fetches on demand.
 * GetTipoLicenca combines the version flags of the license-item rows for this computer. As a side
 * effect it loads app_Version, dt_Vencto and quantidade from the parent license. GetLicencaParams
 * and SetLicencaParams merge that result with a caller's Demo bit, while CheckInstallDate reads an
 * install timestamp from a file and accepts it only if a SHA-1 check matches.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DataBase;
using NorbeNex;
using System.Data;
using System.IO;
using System.Globalization;
using System.Security.Cryptography;
using MultiLang;

namespace License
{

    public static class newLicense
    {
      
        /// <summary>
        /// Key for license-item lookups; while empty, GetTipoLicenca fills it from
        /// Licenca_Item.GetCompKey.
        /// </summary>
        public static string ComputerID = "";

        /// <summary>
        /// Set by GetTipoLicenca from the license header; they keep their defaults until a matching
        /// license item is found.
        /// </summary>
        public static General.eVersion app_Version = 0;
        public static int quantidade = 0;
        public static DateTime dt_Vencto;

        public static void SetNewLicense()
        {
            try
            {
                // The configuration is found through the "public" environment variable.
                DMConfig dmConfig = new DMConfig(Environment.GetEnvironmentVariable("public"));
                // Element 0 holds the database: an alias is used as is, otherwise the root path is
                // joined with imagem.fdb. Element 1 holds server, port and extra connection
                // options, and the last two elements are empty.
                DataBase.DataBase.strConnection = new string[] {"Database=" + dmConfig.dmDataBase.RootDB, (dmConfig.dmDataBase.RootDBisAlias()?"; ":"\\imagem.fdb; "),
                    "DataSource=" + dmConfig.dmDataBase.Server +
                       ";Port=" + dmConfig.dmDataBase.Port + ";"+ dmConfig.dmDataBase.ConnectionString, "", ""};//CSCV OPS 301 - parametrizar a porta do banco de dados na string de conexão
                ComputerID = HardCheck.Value(1);
            }
            catch (Exception error)
            {
                throw new Exception(error.Message);
            }
        }

        /// <summary>
        /// Returns true when Controle.Selecionar finds at least one row for the given version
        /// string.
        /// </summary>
        public static Boolean CheckVersion(string version)
        {
            Controle controle = new Controle();
            if (controle.Selecionar(version).Count > 0)
            {
                return true;
            }
            return false;
        }
        public static DateTime CheckInstallDate()
        {
            DateTime dtConv;
            try
            {
                // A missing or unreadable file ends in the catch and yields the fallback date.
                String strHexa = File.ReadAllText(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\MiLicImg.bin");
                // Six two-character hex fields at offsets 3, 38, 12, 43, 24 and 28 give day,
                // month, two-digit year, hour, minute and second, each written as two decimal
                // digits; for example "1F" at offset 3 becomes day "31".
                String strData =
                        Convert.ToInt32(strHexa.Substring(3, 2), 16).ToString("00") + "/" +
                        Convert.ToInt32(strHexa.Substring(38, 2), 16).ToString("00") + "/" +
                        Convert.ToInt32(strHexa.Substring(12, 2), 16).ToString("00") + " " +
                        Convert.ToInt32(strHexa.Substring(43, 2), 16).ToString("00") + ":" +
                        Convert.ToInt32(strHexa.Substring(24, 2), 16).ToString("00") + ":" +
                        Convert.ToInt32(strHexa.Substring(28, 2), 16).ToString("00");

                // Fields are removed from the highest offset down, so each remaining offset still
                // points into unchanged text; what is left must be the hash.
                strHexa = strHexa.Remove(43, 2).Remove(38, 2).Remove(28, 2).Remove(24, 2).Remove(12, 2).Remove(3, 2);
                // Only an exact "dd/MM/yy HH:mm:ss" value counts, so an impossible date such as
                // month 13 fails here.
                if (DateTime.TryParseExact(strData, "dd/MM/yy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtConv)) {
                    byte[] bytes = Encoding.Default.GetBytes("SetupMiImg_" + strData);
                    SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
                    // The SHA-1 of "SetupMiImg_" plus the date text, as hex without dashes, is
                    // compared without regard to case against the remainder.
                    String strHash = BitConverter.ToString(sha1.ComputeHash(bytes)).Replace("-", "");
                    if (strHash.ToUpper() == strHexa.ToUpper())
                        return dtConv;
                }
               
            }
            catch { }
            // Returned for a missing file, short content, bad hex, an invalid date or a hash
            // mismatch.
            return new DateTime(1,1,1);
        }       

        /// <summary>
        /// True when the identifier query returns rows; any exception, such as a database failure,
        /// gives false.
        /// </summary>
        public static Boolean GetLicencaIdentificador()
        {
            try
            {
                DataBase.Licenca L = new DataBase.Licenca();
                DataView dv = L.SelecionaLincecaIdentificador();
                return (dv.Count > 0);
            }
            catch { return false; }
        }
        /// <summary>
        /// Keeps the caller's Demo bit and adds GetTipoLicenca's flags; without Demo, the caller's
        /// value is replaced. isLicensed is read before the last step, so an input of Demo with no
        /// license rows gives isLicensed false but App_Version Demo|Licensed.
        /// </summary>
        public static void GetLicencaParams(ref General.eVersion App_Version, out Boolean isLicensed, out Boolean isDICOMPrint)
        {
            if ((App_Version & General.eVersion.Demo) == General.eVersion.Demo)
                App_Version = App_Version | GetTipoLicenca();
            else
                App_Version = GetTipoLicenca();
            isLicensed = (App_Version & General.eVersion.Licensed) != 0;
            isDICOMPrint = (App_Version & General.eVersion.DICOMPrint) == General.eVersion.DICOMPrint;
            if (App_Version == General.eVersion.Demo)
                App_Version = App_Version | General.eVersion.Licensed;
        }
        public static General.eVersion SetLicencaParams(DMApplication dmApplication)
        {
            Boolean license = false;
            // Only the Demo bit of the stored version is kept; every other bit is rebuilt from the
            // license data.
            General.eVersion versao = (General.eVersion)(dmApplication.App_Version & (int)General.eVersion.Demo);
            Boolean dicomPrint = false;
            GetLicencaParams(ref versao, out license, out dicomPrint);
            dmApplication.isDICOMPrint = dicomPrint;
            dmApplication.App_Version = (int)versao;
            return (General.eVersion)dmApplication.App_Version;
        }
        /// <summary>
        /// Returns 0 when no license item matches this computer, and throws when
        /// getLicenseAvailable is negative, meaning more active computers than licenses.
        /// </summary>
        public static General.eVersion GetTipoLicenca()
        {
            DataBase.Licenca_Item licItem = new DataBase.Licenca_Item();
            if (ComputerID == "")
                ComputerID = licItem.GetCompKey();
            DataView dv = licItem.Selecionar(ComputerID);
            if (dv.Count > 0)
            {
                if (licItem.getLicenseAvailable() < 0)
                    throw new Exception(ml.ml_string(2, "Número de computadores ativos maior que número de licenças.") + "\r\n" + ml.ml_string(3, "Favor remover as licenças adicionais."));
                General.eVersion versao = 0;
                foreach (DataRowView row in dv)
                {
                    // Flags from all rows are combined, so two rows with different editions give
                    // their union.
                    versao = versao | (General.eVersion)row["versao"];
                }
                // DICOMPrint implies Licensed, and Demo alone is treated as no license.
                if ((versao & General.eVersion.DICOMPrint) == General.eVersion.DICOMPrint)
                    versao = versao | General.eVersion.Licensed;
                if (versao == General.eVersion.Demo)
                    versao = 0;
                DataBase.Licenca licDB = new DataBase.Licenca();
                // Loads the parent license referenced by licItem.ID_Licenca to refresh the static
                // fields.
                licDB.Selecionar(licItem.ID_Licenca);
                if (dv.Count > 0)
                {
                    app_Version = licDB.Versao;
                    dt_Vencto = licDB.Dt_Vencto;
                    quantidade = licDB.Quantidade;
                }
                return versao;
            }
            return 0;
        }
    }
}
