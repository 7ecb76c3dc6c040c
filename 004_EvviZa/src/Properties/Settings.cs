using System;
using System.Configuration;

namespace EvviZa.Properties
{
    /// <summary>
    /// Preferências do usuário guardadas entre execuções (user.config): avisos de licença e de versão,
    /// modo de visualização, captura Twain, aviso do SDK e os dados da exportação de imagens por e-mail.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default { get { return defaultInstance; } }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool LicenseDisplayWarn { get { return (bool)this["LicenseDisplayWarn"]; } set { this["LicenseDisplayWarn"] = value; } }

        [UserScopedSetting, DefaultSettingValue("2000-01-01")]
        public DateTime VersionMsg { get { return (DateTime)this["VersionMsg"]; } set { this["VersionMsg"] = value; } }

        /// <summary>0: ainda não escolhido, 1: visualização padrão, 2: tablet.</summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public int ViewerMode { get { return (int)this["ViewerMode"]; } set { this["ViewerMode"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool StartTwain { get { return (bool)this["StartTwain"]; } set { this["StartTwain"] = value; } }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ShowWarningSDK { get { return (bool)this["ShowWarningSDK"]; } set { this["ShowWarningSDK"] = value; } }

        // the sender SendEmail and frmExportImage fall back to when none is given: it must be an address
        [UserScopedSetting, DefaultSettingValue("imagens@localhost")]
        public string EmailFrom { get { return (string)this["EmailFrom"]; } set { this["EmailFrom"] = value; } }

        [UserScopedSetting, DefaultSettingValue("Imagens")]
        public string EmailSubject { get { return (string)this["EmailSubject"]; } set { this["EmailSubject"] = value; } }

        [UserScopedSetting, DefaultSettingValue("Segue(m) em anexo a(s) imagem(ns).")]
        public string EmailBody { get { return (string)this["EmailBody"]; } set { this["EmailBody"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string ImgExportFolder { get { return (string)this["ImgExportFolder"]; } set { this["ImgExportFolder"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ImgExportEmail { get { return (bool)this["ImgExportEmail"]; } set { this["ImgExportEmail"] = value; } }
    }
}
