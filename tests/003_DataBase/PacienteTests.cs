using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using DataBase;
using Xunit;

namespace Tests
{
    public class PacienteTests
    {
        public PacienteTests() { Banco.Conectar(); }

        [Fact]
        public void Paciente_and_its_phones_are_inserted_read_updated_and_deleted()
        {
            Paciente paciente = new Paciente();
            paciente.Nome = "Paciente Teste " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Every insert here sets Handle to an empty string.
            paciente.Handle = "";
            paciente.Nascimento = new DateTime(1980, 5, 17);
            paciente.ID_Dentista = 1;
            Assert.Equal(1, paciente.Inserir());
            Assert.True(paciente.ID_Paciente > 0);

            Telefone telefone = new Telefone();
            telefone.ID_Paciente = paciente.ID_Paciente;
            telefone.Pessoa = "Mãe";
            telefone.DDD = "11";
            telefone.Numero = "5555-1234";
            Assert.Equal(1, telefone.Inserir());
            DataView fones = telefone.Selecionar(paciente.ID_Paciente);
            Assert.Single(fones);
            Assert.Equal("5555-1234", fones[0]["numero"]);

            Paciente lido = new Paciente();
            lido.Selecionar(paciente.ID_Paciente);
            Assert.Equal(paciente.Nome, lido.Nome);
            Assert.Equal(new DateTime(1980, 5, 17), lido.Nascimento);

            lido.Nome += " Alterado";
            Assert.Equal(1, lido.Alterar());
            Assert.Equal(lido.Nome, new Paciente().Selecionar(paciente.ID_Paciente)[0]["nome"]);

            telefone.ID_Telefone = (int)fones[0]["id_telefone"];
            telefone.Numero = "5555-9999";
            Assert.Equal(1, telefone.Alterar());
            Assert.Equal("5555-9999", telefone.Selecionar(paciente.ID_Paciente)[0]["numero"]);

            // Deleting the patient also removes its phones, as the last assertion checks.
            Assert.Equal(1, lido.Deletar());
            Assert.Empty(new Paciente().Selecionar(paciente.ID_Paciente));
            Assert.Empty(telefone.Selecionar(paciente.ID_Paciente));
        }

        [Fact]
        public void A_second_patient_with_the_same_name_is_refused()
        {
            Paciente paciente = new Paciente();
            paciente.Nome = "Paciente Repetido " + Guid.NewGuid().ToString("N").Substring(0, 8);
            paciente.Handle = "";
            Assert.Equal(1, paciente.Inserir());
            try
            {
                Paciente outro = new Paciente();
                // An upper-case copy of the name is refused, so the name check ignores case.
                // Throws<Exception> requires exactly Exception, not a subclass.
                outro.Nome = paciente.Nome.ToUpper();
                outro.Handle = "";
                Assert.Throws<Exception>(() => outro.Inserir());
            }
            finally
            {
                paciente.Deletar();
            }
        }

        [Fact]
        public void An_update_keeps_the_phones_archive_and_photo_of_the_patient_read_by_id()
        {
            Paciente paciente = new Paciente();
            paciente.Nome = "Paciente Foto " + Guid.NewGuid().ToString("N").Substring(0, 8);
            paciente.Handle = "";
            paciente.Telefone1 = "1111-2222";
            // Telefone1 and HD_Archive are set only at insert, so the update below must carry them
            // over.
            paciente.HD_Archive = 7;
            Assert.Equal(1, paciente.Inserir());
            try
            {
                byte[] png;
                using (Bitmap foto = new Bitmap(4, 4))
                using (MemoryStream ms = new MemoryStream())
                {
                    foto.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    png = ms.ToArray();
                }
                // The photo is written with raw SQL, outside the Paciente object. The object read
                // by id below never sets it, yet its update must keep it.
                paciente.ExecNonQuery("update paciente set foto = @foto where id_paciente = @id", false,
                    new List<FirebirdSql.Data.FirebirdClient.FbParameter> { new FirebirdSql.Data.FirebirdClient.FbParameter("@foto", png), new FirebirdSql.Data.FirebirdClient.FbParameter("@id", paciente.ID_Paciente) });

                Paciente lido = new Paciente();
                lido.Selecionar(paciente.ID_Paciente);
                lido.Nome += " Alterado";
                Assert.Equal(1, lido.Alterar());

                DataRowView linha = new Paciente().Selecionar(paciente.ID_Paciente)[0];
                Assert.Equal("1111-2222", linha["telefone1"]);
                Assert.Equal(7, linha["hd_archive"]);
                Assert.IsType<byte[]>(linha["foto"]);
            }
            finally
            {
                paciente.Deletar();
            }
        }
    }
}
