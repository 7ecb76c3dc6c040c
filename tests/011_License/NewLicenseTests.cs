/*
 * With no licence identifier recorded, SetNewLicense sets ComputerID to HardCheck.Value(1).
 * GetLicencaParams then reports no licence and no DICOM print, and adds the Licensed flag to the
 * Demo version passed in.
 */
using System;
using License;
using NorbeNex;
using Xunit;

namespace Tests
{
    public class NewLicenseTests
    {
        [Fact]
        public void SemIdentificador_InicioNaoLicenciado()
        {
            newLicense.SetNewLicense();

            Assert.Equal(HardCheck.Value(1), newLicense.ComputerID);
            Assert.False(newLicense.GetLicencaIdentificador());
            General.eVersion versao = General.eVersion.Demo;
            bool licenciado, dicomPrint;
            newLicense.GetLicencaParams(ref versao, out licenciado, out dicomPrint);
            Assert.False(licenciado);
            Assert.False(dicomPrint);
            Assert.Equal(General.eVersion.Demo | General.eVersion.Licensed, versao);
        }
    }
}
