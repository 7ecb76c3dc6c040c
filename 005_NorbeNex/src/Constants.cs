using System.Windows.Forms;
using System.Data.SqlTypes;
using System.Data.Sql;
using System.Deployment.Application;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
namespace NorbeNex
{
    /// <summary>
    /// Alias names for the database connections. The first is the default main image database, and
    /// the other two are optional.
    /// </summary>
    public static class Constants
    {
        //Parâmetro salvo pq fazer consulta pelo nome da coluna (DM, imagem, etc) e encapsula
        //banco de dados principal
        public const string DBAliasDefault = "dbImageImagem";
        //BD opcional
        public const string DBAliasDM = "dbImagedDM";
        //BD opcional, em caso de ser outro banco de vídeo
        public const string DBAliasVideo = "dbImageVideo";
    }
}
