using System;
using DataBase;
using NorbeNex;

namespace Tests
{
    /// <summary>
    /// Connects the data classes as Registro's start does (newLicense.SetNewLicense) and, when asked, records an
    /// identifier with one Model30Node licence of zero seats through the data classes: no key is made and nothing
    /// can be activated with it, so the tests stay behind the licence check. Dispose deletes both again.
    /// </summary>
    internal sealed class RegistroDados : IDisposable
    {
        public Licenca_Identificador Identificador;
        public Licenca Licenca;

        public RegistroDados(bool comLicencaSemVaga = false)
        {
            License.newLicense.SetNewLicense();
            if (!comLicencaSemVaga)
                return;
            Identificador = new Licenca_Identificador(0, DateTime.Now, 4242, "teste");
            Identificador.Inserir();
            Licenca = new Licenca { Data = DateTime.Now, Quantidade = 0, Versao = General.eVersion.Model30Node, Responsavel = "teste", Dump = "",
                Observacao = "teste", Dt_Vencto = DateTime.Today.AddYears(1), ID_Licenca_Identificador = Identificador.ID };
            Licenca.Inserir();
        }

        public void Dispose()
        {
            // licenca follows its identifier (ON DELETE CASCADE)
            if (Identificador != null)
                Identificador.Deletar();
        }
    }
}
